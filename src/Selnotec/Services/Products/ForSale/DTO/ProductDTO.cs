/*
 * Plain carriers that move product and style rows from the style service to the pages. The two
 * peripheral holders start with an empty list, so a caller can read Products without a null check.
 */
using System.Collections.Generic;

namespace Selnotec.Services.Products.ForSale.DTO
{
    public class ProductDTO
    {
        public string ProductId { get; set; }
        public int StyleId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public class StyleDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class StyleAndProductDTO
    {
        /// <summary>
        /// Stays null when no product matches; Style can also stay null when the product's style
        /// row is missing.
        /// </summary>
        public ProductDTO Product { get; set; }
        public StyleDTO Style { get; set; }
    }

    /// <summary>
    /// 产品周边: the products shown around a product.
    /// </summary>
    public class ProductPeripheralDTO
    {
        public List<ProductDTO> Products { get; set; } = new List<ProductDTO>();
    }

    /// <summary>
    /// 款式周边: the products of the style.
    /// </summary>
    public class StylePeripheralDTO
    {
        public List<ProductDTO> Products { get; set; } = new List<ProductDTO>();
    }
}
