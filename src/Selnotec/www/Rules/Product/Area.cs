/*
 * Looks up a three-level Area tree: a root row has ParentId 0, its children are cities and their
 * children are districts. Each level is matched by the name in its Province column. Cities and
 * Districts hold the shared FROM and WHERE text, which each query prefixes with its SELECT and
 * extends with more conditions or an ordering.
 */
using System;
using System.Data;
using Selnotec.www.DatasInfo;

namespace Selnotec.www.Rules.Product
{
    /// <summary>
    /// Provinces, their cities and their districts: one tree in the Area table, named by Province.
    /// </summary>
    public class Area
    {
        private const string Cities = "FROM Area p JOIN Area c ON c.ParentId = p.AreaId WHERE p.ParentId = 0 AND p.Province = @p0";
        private const string Districts = "FROM Area p JOIN Area c ON c.ParentId = p.AreaId JOIN Area d ON d.ParentId = c.AreaId WHERE p.ParentId = 0 AND p.Province = @p0 AND c.Province = @p1";

        /// <summary>
        /// The district's AreaId, 0 when there is none.
        /// </summary>
        public int GetAreaID(string province, string city, string district)
        {
            // Adds the district name as @p2 on top of the province and city filters; no match
            // makes ExecuteScalar return null, which Convert.ToInt32 turns into 0.
            return Convert.ToInt32(DbHelper.ExecuteScalar("SELECT d.AreaId " + Districts + " AND d.Province = @p2", province, city, district));
        }

        public DataTable GetAreaExpressInfo(int areaId)
        {
            return DbHelper.ExecuteDataTable("SELECT * FROM AreaExpress WHERE AreaId = @p0", areaId);
        }

        public static DataTable Select_Area(string city, string province)
        {
            // Arguments go province first, then city, to match @p0 and @p1 in Districts, though
            // the method takes them in the reverse order.
            return DbHelper.ExecuteDataTable("SELECT d.Province " + Districts + " ORDER BY d.AreaId", province, city);
        }

        public static DataTable Select_City(string province)
        {
            return DbHelper.ExecuteDataTable("SELECT c.Province " + Cities + " ORDER BY c.AreaId", province);
        }
    }
}
