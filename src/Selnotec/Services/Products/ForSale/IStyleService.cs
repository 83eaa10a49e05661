using System.Collections.Generic;
using Selnotec.Services.Products.ForSale.DTO;

namespace Selnotec.Services.Products.ForSale
{
    /// <summary>
    /// 款式、商品服务
    /// </summary>
    public interface IStyleService
    {
        /// <summary>
        /// The product under that type, null when there is none.
        /// </summary>
        ProductDTO GetProductByProductId(string productId, string productType);

        /// <summary>
        /// Up to count other products of the type, leaving out browsedProductIds.
        /// </summary>
        ProductPeripheralDTO GetProductPeripheral(string productId, string productType, int count, IList<string> browsedProductIds);

        /// <summary>
        /// The product under that type and its style; both null when there is no such product.
        /// </summary>
        StyleAndProductDTO GetStyleAndProductDTOByProductId(string productId, string productType);

        /// <summary>
        /// The products of the style.
        /// </summary>
        StylePeripheralDTO GetStylePeripheral(int styleId);
    }
}
