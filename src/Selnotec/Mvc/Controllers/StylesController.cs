/*
 * Serves product detail pages and keeps a browsing history in a cookie named VisitedCookies. The
 * history is a comma-separated list of product ids, newest first. Each action first loads the
 * history into productIdList with getCookieValue, passes it to the service's peripheral lookup
 * through getBrowsedProductList, and records the current product with setCookieValue. These
 * private helpers share state only through the instance fields, so getCookieValue must run before
 * the other two. StyleDetail also reads a ref value for the view, taken from the request or from a
 * rewritten URL.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Collections.Generic;
using Common.Logging;
using Selnotec.www.DatasInfo;
using Selnotec.www.Rules;
using Selnotec.Common;
using Selnotec.Services;
using Selnotec.Services.Products.ForSale;
using Selnotec.Services.Products.ForSale.DTO;

namespace Selnotec.Mvc.Controllers
{
    public class StylesController : Controller
    {
        /// <summary>
        /// productId and productType select what to load, and productIdList carries the history
        /// string between the cookie helpers within one request.
        /// </summary>
        private string productId = string.Empty;
        /// <summary>
        /// Defaults to the normal type. StyleDetail switches it to the referenced type when isPoint
        /// is "1".
        /// </summary>
        private string productType = ProductType.Normal.ToString();
        private string productIdList = string.Empty;

        protected readonly IStyleService ServiceInstence = ServiceLocator.GetService<IStyleService>();

        #region AjaxDoProductView

        /// <summary>
        /// 款式详细浏览
        /// </summary>
        /// <param name="ProductId"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public ActionResult DoProductView(string ProductId, string dir)
        {
            this.productId = ProductId;
            ViewData["Direction"] = dir;
            // The history must be loaded before the peripheral lookup and before setCookieValue,
            // because both read productIdList.
            productIdList = getCookieValue();

            ViewData["ProductDTO"] = ServiceInstence.GetProductByProductId(productId, ProductType.Normal.ToString());
            // Here the history is passed before the current product is added to it, whereas
            // StyleDetail adds the product first.
            ViewData["ProductPeripheralDTO"] = ServiceInstence.GetProductPeripheral(productId, ProductType.Normal.ToString(), 4, getBrowsedProductList());
            ViewData["IsUrlPoint"] = false;
            setCookieValue(productId);
            return View("AjaxUpdataPanel");
        }

        #endregion

        #region StyleDetailView

        /// <summary>
        /// 普通商品、参考商品、组合商品详细浏览                                               
        /// </summary>
        /// <param name="styleId"></param>
        /// <param name="ProductCode"></param>
        /// <returns></returns>
        public ActionResult StyleDetail(int styleId, string ProductCode, string isPoint)
        {
            productId = ProductCode;
            if (isPoint == "1")
            {
                //url重定向
                productType = ProductType.Refer.ToString();
                ViewData["IsUrlPoint"] = true;
            }
            else
            {
                ViewData["IsUrlPoint"] = false;
            }

            //先获取商品和款式信息，判断是否返回正确的商品款式信息。如果不是，则进入到相对于的错误提示页。
            StyleAndProductDTO StyleAndProductDTOInfo = ServiceInstence.GetStyleAndProductDTOByProductId(productId, productType);

            // Only a result with both a product and a style renders the detail view. Otherwise the
            // NoProduct view is shown.
            if (StyleAndProductDTOInfo.Product != null && StyleAndProductDTOInfo.Style != null)
            {
                ViewData["MainDTO"] = StyleAndProductDTOInfo;
                ViewData["PageTitle"] = StyleAndProductDTOInfo.Style.Name;
                ViewData["styleControllerRef"] = GetRefStr();

                #region 获取产品周边和款式周边信息

                productIdList = getCookieValue();
                //把这个产品的ProductId存入Cookie
                setCookieValue(StyleAndProductDTOInfo.Product.ProductId);
                // Failures in either peripheral lookup are logged and replaced with an empty DTO,
                // so the page still renders.
                try
                {
                    ViewData["ProductPeripheralDTO"] = ServiceInstence.GetProductPeripheral(StyleAndProductDTOInfo.Product.ProductId, productType, 4, getBrowsedProductList());
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(StylesController));
                    log.Error("获取产品周边出错，", ex);
                    ViewData["ProductPeripheralDTO"] = new ProductPeripheralDTO();
                }
                try
                {
                    ViewData["StylePeripheralDTO"] = ServiceInstence.GetStylePeripheral(StyleAndProductDTOInfo.Style.Id);
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(StylesController));
                    log.Error("获取款式周边出错，", ex);
                    ViewData["StylePeripheralDTO"] = new StylePeripheralDTO();
                }
                #endregion

                return View();
            }
            else
            {

                return View("NoProduct");
            }
        }

        /// <summary>
        /// Returns the ref parameter from Request.Params, which covers query, form, cookies and
        /// server variables. If that is empty, it scans the query part of the rewritten URL. That
        /// URL comes from the HTTP_X_REWRITE_URL server variable, or else from the X-REWRITE-URL
        /// header.
        /// </summary>
        public string GetRefStr()
        {
            string refStr = Request.Params["ref"] ?? "";
            if (refStr == "")
            {
                string sUrl = (Request.ServerVariables["HTTP_X_REWRITE_URL"] ?? "") == "" ? Request.Headers["X-REWRITE-URL"] ?? "" : Request.ServerVariables["HTTP_X_REWRITE_URL"] ?? "";

                // A '?' at position 0 is not treated as a query start. The first pair whose key is
                // "ref", in any case, wins, and its value is returned undecoded: "/item?a=1&REF=x"
                // gives "x". Pairs without '=' are skipped.
                if (sUrl.IndexOf('?') > 0)
                {
                    var arrQuery = sUrl.Substring(sUrl.IndexOf('?') + 1);
                    var queryStrings = arrQuery.Split('&');
                    foreach (var qs in queryStrings)
                    {
                        var kvs = qs.Split('=');
                        if (kvs.Length < 2)
                        {
                            continue;
                        }
                        if (kvs[0].ToLower()=="ref")
                        {
                            refStr = kvs[1];
                            break;
                        }
                    }
                }
            }
            return refStr;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 用于设置Cookie中的ProductCode的值
        /// </summary>
        /// <param name="productId"></param> 
        private void setCookieValue(string productId)
        {
            // Keeps at most the first 20 old entries, drops any equal to the current id, and puts
            // the current id in front. So history "B,A,C" with id "A" becomes "A,B,C". With an
            // empty history the split yields one empty entry, giving "A,", and getCookieValue
            // strips that trailing comma on the next read.
            string[] productArray = productIdList.Split(',');
            productIdList = "";//先清空
            int lg = 0;
            if (productArray.Length > 20)
                lg = 20;
            else
                lg = productArray.Length;
            for (int i = 0; i < lg; i++)
            {
                if (productArray[i] != productId)
                {
                    productIdList += productArray[i] + ",";
                }
            }
            if (productIdList.Length < 1)
            {
                productIdList = productId;//把当前的商品代码存入该Cookie
            }
            else
            {
                productIdList = (productId + "," + productIdList.Substring(0, productIdList.Length - 1));
            }

            HttpCookie cookie = new HttpCookie("VisitedCookies");
            cookie.Value = productIdList;
            // The cookie lasts one month from the current server time.
            cookie.Expires = DateTime.Now.AddMonths(1);
            Response.Cookies.Add(cookie);
        }
        /// <summary>
        /// 用于获取Cookie中的ProductCode的值
        /// </summary>
        /// <returns></returns>
        private string getCookieValue()
        {
            string productCode = string.Empty;
            // The incoming cookie is queued as expired in the response, and setCookieValue later
            // adds the new list under the same name. Only one trailing comma is removed.
            if (Request.Cookies["VisitedCookies"] != null)
            {
                HttpCookie cookie = Request.Cookies["VisitedCookies"];
                productCode = (cookie.Value != null) ? cookie.Value : "";
                cookie.Expires = DateTime.Now.AddMonths(-1);
                Response.Cookies.Add(cookie); //设置为过期日期
                if (productCode.EndsWith(","))
                {
                    productCode = productCode.Substring(0, productCode.Length - 1);
                }
            }
            return productCode;
        }
        /// <summary>
        /// 将浏览过的产品编号生成一个List给到服务器端以防止产品重复
        /// </summary>
        /// <returns></returns>
        private IList<String> getBrowsedProductList()
        {
            // An empty history gives a list holding one empty string, not an empty list.
            string[] productlist = productIdList.Split(',');
            List<String> browsedProductIdList = new List<String>(productlist.Length);
            browsedProductIdList.AddRange(productlist);
            return browsedProductIdList;
        }

        #endregion
    }
}
