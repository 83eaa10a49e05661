/*
 * Answers address lookups for a delivery help page through one action whose result depends on
 * which of province, city and district are given. With all three it builds a table of delivery
 * options for the matching area and renders the view. With province and city it returns JSON from
 * the area lookup, and with only a province it returns JSON from the city lookup. A missing
 * province yields an empty response.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Linq;
using Selnotec.www.Rules;

namespace SampleMVC.Controllers
{
    public class HelpController : Controller
    {
        public ActionResult Transfer(string province, string city, string district)
        {
            if (string.IsNullOrEmpty(province))
            {
                return new EmptyResult();
            }
            
            // A district given without a city falls through to the province-only lookup at the
            // end.
            if (!string.IsNullOrEmpty(district) && !string.IsNullOrEmpty(city)) 
            {
                var areaBLL = new Selnotec.www.Rules.Product.Area();
                var areaId = areaBLL.GetAreaID(province, city, district);

                // Rows are grouped by warehouse and delivery way. Each group keeps the largest
                // LimitTime and takes its other fields from the group's first row, then the groups
                // are sorted by warehouse ascending and way descending. Each row becomes seven
                // display strings: EMS always shows a fixed remark, the price has two decimals,
                // and the two flags become yes/no text.
                ViewData["data"]=(from p in (from dr in areaBLL.GetAreaExpressInfo(areaId).AsEnumerable()
                        select new {
                            WarehouseName = dr.Field<string>("warehouseName"), Transferway = dr.Field<string>("Transferway"), 
                            LimitTime = dr.Field<int>("LimitTime"), IsReplacement = dr.Field<bool>("IsReplacement"), 
                            IsPos = dr.Field<bool>("IsPos"), Remark = dr.Field<string>("remark"),
                            TransferPrice = dr.Field<decimal>("transferprice")
                        } into p group p by new {p.WarehouseName, p.Transferway} into g
                        select new { 
                            g.Key.WarehouseName, g.Key.Transferway, 
                            LimitTime = g.Max(p => p.LimitTime), IsReplacement = g.First().IsReplacement, 
                            IsPos = g.First().IsPos, Remark = g.First().Remark, TransferPrice = g.First().TransferPrice
                        }).Distinct() orderby p.WarehouseName, p.Transferway descending
                        select new string[]{ p.WarehouseName, p.Transferway, p.Transferway=="EMS"? "全境服务" : p.Remark, 
                            p.TransferPrice.ToString("F2"), 
                            Enumerable.Range(p.LimitTime/24-1, 2).Select(i => i.ToString()).Aggregate((a, b) => a+"-"+b), 
                            p.IsReplacement? "是" : "否", p.IsPos? "是" : "否"});
                
    
                return View();
            }
            if (!string.IsNullOrEmpty(city))
            {
                // Both JSON branches return the Province column of whichever table the lookup
                // returns.
                return Json(
                       from dr in Selnotec.www.Rules.Product.Area.Select_Area(city, province).AsEnumerable()
                       select dr.Field<string>("Province")
                    );
            }
            return Json(
                   from dr in Selnotec.www.Rules.Product.Area.Select_City(province).AsEnumerable()
                   select dr.Field<string>("Province")
                );
        }
        
    }
}
