/*
 * Starts the web application: sets up log4net from configuration, creates any missing database
 * tables, registers the style service for later lookup, then maps URLs to a controller, an action
 * and an optional id.
 */
using System.Web.Mvc;
using System.Web.Routing;
using Selnotec.Common;
using Selnotec.Services.Products.ForSale;
using Selnotec.www.DatasInfo;

namespace Selnotec.Mvc
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Only id has a default, so a URL must name both a controller and an action to match
            // this route.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
        }

        protected void Application_Start()
        {
            log4net.Config.XmlConfigurator.Configure();
            DbHelper.CreateDatabase();
            ServiceLocator.Register<IStyleService>(new StyleService());
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
