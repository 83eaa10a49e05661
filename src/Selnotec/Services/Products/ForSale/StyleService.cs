/*
 * Reads products and styles from SQLite for the style pages. Every product query goes through
 * GetProducts, which puts a caller's condition after a select on Product and maps each row to a
 * ProductDTO. Values travel as @p0, @p1 ... parameters in the order given. A product is found only
 * under its type, so the same id under another type gives null.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnotec.Services.Products.ForSale.DTO;
using Selnotec.www.DatasInfo;

namespace Selnotec.Services.Products.ForSale
{
    public class StyleService : IStyleService
    {
        private static List<ProductDTO> GetProducts(string condition, params object[] args)
        {
            return (from dr in DbHelper.ExecuteDataTable("SELECT * FROM Product WHERE " + condition, args).AsEnumerable()
                    select new ProductDTO
                    {
                        ProductId = dr.Field<string>("ProductId"), StyleId = dr.Field<int>("StyleId"),
                        Name = dr.Field<string>("Name"), Price = dr.Field<decimal>("Price")
                    }).ToList();
        }

        public ProductDTO GetProductByProductId(string productId, string productType)
        {
            return GetProducts("ProductId = @p0 AND ProductType = @p1", productId, productType).FirstOrDefault();
        }

        public ProductPeripheralDTO GetProductPeripheral(string productId, string productType, int count, IList<string> browsedProductIds)
        {
            // The browsed ids are @p3, @p4 ...
            string browsed = string.Join(", ", browsedProductIds.Select((id, i) => "@p" + (i + 3)));
            // productId, type and count take @p0 to @p2, so the browsed ids must follow them for
            // their names to line up.
            var args = new object[] { productId, productType, count }.Concat(browsedProductIds).ToArray();
            // With no browsed ids the list is empty, giving NOT IN (), which SQLite accepts and
            // which excludes nothing.
            return new ProductPeripheralDTO { Products = GetProducts("ProductId <> @p0 AND ProductType = @p1 AND ProductId NOT IN (" + browsed + ") ORDER BY ProductId LIMIT @p2", args) };
        }

        public StyleAndProductDTO GetStyleAndProductDTOByProductId(string productId, string productType)
        {
            var dto = new StyleAndProductDTO { Product = GetProductByProductId(productId, productType) };
            if (dto.Product != null)
            {
                // Runs only when the product exists, since its StyleId picks the style; a missing
                // style row leaves Style null.
                dto.Style = (from dr in DbHelper.ExecuteDataTable("SELECT * FROM Style WHERE Id = @p0", dto.Product.StyleId).AsEnumerable()
                             select new StyleDTO { Id = dr.Field<int>("Id"), Name = dr.Field<string>("Name") }).FirstOrDefault();
            }
            return dto;
        }

        public StylePeripheralDTO GetStylePeripheral(int styleId)
        {
            return new StylePeripheralDTO { Products = GetProducts("StyleId = @p0 ORDER BY ProductId", styleId) };
        }
    }
}
