/*
 * Configures the MVC application at startup. It registers areas, a global error-handling filter
 * and a default route that sends the site root to the Dic controller's Index action. It then sets
 * the initializer that creates and seeds the database when the database does not exist.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CustomForm.Models;
using System.Data.Entity;

namespace CustomForm
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}", // URL with parameters
                new { controller = "Dic", action = "Index", id = UrlParameter.Optional } // Parameter defaults
            );

        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);

            // This only registers the initializer. Entity Framework runs it when a context first
            // initializes its database, not at this point.
            Database.SetInitializer(new CustomFormDBInitializer());
        }
    }
}
