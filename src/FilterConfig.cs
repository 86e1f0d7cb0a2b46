/*
 * Registers HandleErrorAttribute as a global filter, so it applies to every controller action.
 */
using System.Web;
using System.Web.Mvc;

namespace EAD_Proj1a
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
