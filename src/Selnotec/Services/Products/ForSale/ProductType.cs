/*
 * Two product kinds; Product rows hold their names as text.
 */
namespace Selnotec.Services.Products.ForSale
{
    /// <summary>
    /// 商品类型：普通商品、参考商品
    /// </summary>
    public enum ProductType
    {
        Normal,
        Refer
    }
}
