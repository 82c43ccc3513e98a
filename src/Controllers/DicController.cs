/*
 * Renders a page of dictionary items ordered by sequence number, passing the page size, the
 * current page and the total row count to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CustomForm.Models;

namespace CustomForm.Controllers
{
    public class DicController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult List(int? currentPage, int? numPerPage)
        {
            // The request page is one-based and is turned into a zero-based index. Missing or
            // non-positive values mean the first page and 20 rows, so page 3 at 20 rows skips 40.
            int pageIndex=(currentPage.HasValue && currentPage.Value>0)? currentPage.Value-1 : 0;
            int take = (numPerPage.HasValue && numPerPage.Value>0) ? numPerPage.Value : 20;

            IList<DicItem> list = null;
            using (CustomFormDB db = new CustomFormDB())
            {
                list = db.DicItems.OrderBy(i => i.SeqNo).Skip(take * pageIndex).Take(take).ToList();
                ViewBag.Total = db.DicItems.Count();
            }
            ViewBag.NumPerPage = take;
            ViewBag.currentPage = pageIndex+1;
            return View(list);
        }
    }
}
