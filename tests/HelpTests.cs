/*
 * Checks the /Help/Transfer page against fixed rows. The static constructor removes Area and
 * AreaExpress rows above 9000, then inserts a small tree: province P9 with cities C9 and C8, and
 * districts D9 and D8 under C9. District D9, AreaId 9003, gets four express rows across warehouses
 * W1 and W2.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Selnotec.Tests
{
    public class HelpTests
    {
        static HelpTests()
        {
            // Deleting first lets the inserts run again on a database kept from an earlier run.
            Site.Execute("DELETE FROM AreaExpress WHERE AreaId > @p0; DELETE FROM Area WHERE AreaId > @p0", 9000);
            Site.Insert("Area", 9001, 0, "P9");
            Site.Insert("Area", 9002, 9001, "C9");
            Site.Insert("Area", 9003, 9002, "D9");
            Site.Insert("Area", 9004, 9002, "D8");
            Site.Insert("Area", 9005, 9001, "C8");
            Site.Insert("AreaExpress", 9003, "W2", "EMS", 48, true, false, "r1", 12.5m);
            Site.Insert("AreaExpress", 9003, "W2", "Way", 24, false, true, "r2", 10m);
            Site.Insert("AreaExpress", 9003, "W2", "Way", 72, true, false, "r3", 11m);
            Site.Insert("AreaExpress", 9003, "W1", "Way", 96, true, true, "r4", 8m);
        }

        [Fact]
        public void DistrictShowsOneRowPerWarehouseAndTransferWay()
        {
            var html = Site.Get("/Help/Transfer?province=P9&city=C9&district=D9").Body();

            // Four express rows give three table rows because the two W2 Way rows form one group.
            Assert.Equal(3, Regex.Matches(html, "<tr>").Count);
            Assert.Contains("<td>W1</td><td>Way</td><td>r4</td><td>8.00</td><td>3-4</td><td>是</td><td>是</td>", html);
            // The group's longest time, the rest from its first row.
            Assert.Contains("<td>W2</td><td>Way</td><td>r2</td><td>10.00</td><td>2-3</td><td>否</td><td>是</td>", html);
            // 48 hours shows as 1-2 days, in line with 72 giving 2-3 and 96 giving 3-4, and the
            // EMS row shows 全境服务 in place of r1.
            Assert.Contains("<td>W2</td><td>EMS</td><td>全境服务</td><td>12.50</td><td>1-2</td><td>是</td><td>否</td>", html);
        }

        [Fact]
        public void ProvinceListsCitiesAndCityListsDistricts()
        {
            // Order follows AreaId: C9 (9002) comes before C8 (9005), and D9 (9003) before D8
            // (9004).
            Assert.Equal("[\"C9\",\"C8\"]", Site.Post("/Help/Transfer", "province=P9"));
            Assert.Equal("[\"D9\",\"D8\"]", Site.Post("/Help/Transfer", "province=P9&city=C9"));
        }

        [Fact]
        public void NoProvinceAnswersEmpty()
        {
            var response = Site.Get("/Help/Transfer?city=C9&district=D9");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // A missing province gives an empty body with status 200.
            Assert.Equal("", response.Body());
        }

        [Fact]
        public void UnknownDistrictShowsNoRows()
        {
            // D7 has no Area row, so the lookup yields 0 and the table is rendered with no rows.
            var html = Site.Get("/Help/Transfer?province=P9&city=C9&district=D7").Body();

            Assert.Contains("<table>", html);
            Assert.DoesNotContain("<tr>", html);
        }
    }
}
