/*
 * Checks the style detail and product view pages against Style 1, which has four Normal products
 * and one Refer product. Each page is split at its h2 headings into the product, the products
 * around it and the products of the style. The VisitedCookies value each answer sets is compared
 * with the expected browsing history.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace Selnotec.Tests
{
    public class StylesTests
    {
        const string Detail = "/Styles/StyleDetail?styleId=1&ProductCode=";

        static StylesTests()
        {
            // Products are cleared by StyleId, so the five rows are recreated fresh on each run.
            Site.Execute("DELETE FROM Style WHERE Id = @p0; DELETE FROM Product WHERE StyleId = @p0", 1);
            Site.Insert("Style", 1, "Style one");
            foreach (var id in new[] { "P1", "P2", "A", "B" })
            {
                Site.Insert("Product", id, 1, "Normal", "Name", 10m);
            }
            Site.Insert("Product", "R1", 1, "Refer", "Name", 3m);
        }

        /// <summary>
        /// The page split at its headings: product, product peripheral, style peripheral.
        /// </summary>
        static string[] Parts(HttpResponseMessage response)
        {
            return response.Body().Split(new[] { "<h2>" }, StringSplitOptions.None);
        }

        /// <summary>
        /// The VisitedCookies value that the answer leaves set.
        /// </summary>
        static string Visited(HttpResponseMessage response)
        {
            // Substring(15) drops the VisitedCookies= prefix, which is 15 characters long.
            return response.Headers.GetValues("Set-Cookie").Last(c => c.StartsWith("VisitedCookies=")).Split(';')[0].Substring(15);
        }

        [Fact]
        public void StyleDetailShowsProductAndPeripherals()
        {
            var response = Site.Get(Detail + "P1");
            var parts = Parts(response);

            Assert.Contains("<title>Style one</title>", parts[0]);
            // The trailing & keeps P1 from matching a longer code that starts with it.
            Assert.Contains("ProductCode=P1&", parts[0]);
            Assert.Contains("ProductCode=P2&", parts[1]);
            // R1 is a Refer product, so it shows among the style's products but not around the
            // Normal product P1.
            Assert.Contains("ProductCode=R1&", parts[2]);
            // With no earlier cookie the history is the current code followed by a comma.
            Assert.Equal("P1,", Visited(response));
        }

        [Fact]
        public void VisitedProductsFollowTheCurrentOneAndAreNotShownAround()
        {
            var response = Site.Get(Detail + "P1", "Cookie", "VisitedCookies=A,P1,B");
            var around = Parts(response)[1];

            // The current product moves to the front and its older entry is dropped: A,P1,B
            // becomes P1,A,B.
            Assert.Equal("P1,A,B", Visited(response));
            Assert.Contains("ProductCode=P2&", around);
            Assert.DoesNotContain("ProductCode=A&", around);
            Assert.DoesNotContain("ProductCode=B&", around);
            // At most twenty older products are kept.
            var old = Enumerable.Range(0, 25).Select(i => "X" + i);
            // Of the 25 older entries, only X0 to X19 remain after P1.
            Assert.Equal("P1," + string.Join(",", old.Take(20)), Visited(Site.Get(Detail + "P1", "Cookie", "VisitedCookies=" + string.Join(",", old))));
        }

        [Fact]
        public void PointFindsOnlyReferProducts()
        {
            // With isPoint=1 the code is looked up as a Refer product; the other codes fail on
            // their type or do not exist at all.
            Assert.Contains("ProductCode=R1&amp;isPoint=1&", Site.Get(Detail + "R1&isPoint=1").Body());
            foreach (var code in new[] { "P1&isPoint=1", "R1", "ZZ" })
            {
                Assert.Contains("<title>No product</title>", Site.Get(Detail + code).Body());
            }
        }

        [Fact]
        public void RefReachesTheLinks()
        {
            Assert.Contains("&amp;ref=abc\"", Site.Get(Detail + "P1&ref=abc").Body());
            // ref can also come from the query part of an X-Rewrite-Url header.
            Assert.Contains("&amp;ref=abc\"", Site.Get(Detail + "P1", "X-Rewrite-Url", "/x?ref=abc").Body());
        }

        [Fact]
        public void DoProductViewShowsThePanel()
        {
            var response = Site.Get("/Styles/DoProductView?ProductId=P2&dir=next", "Cookie", "VisitedCookies=A");
            var parts = Parts(response);

            // dir=next shows up as the class of the panel.
            Assert.Contains("<div class=\"next\">", parts[0]);
            Assert.Contains("ProductCode=P2&", parts[0]);
            Assert.Contains("ProductCode=P1&", parts[1]);
            Assert.DoesNotContain("ProductCode=A&", parts[1]);
            // Unlike a first visit, a history that already has entries ends without a trailing
            // comma.
            Assert.Equal("P2,A", Visited(response));
        }
    }
}
