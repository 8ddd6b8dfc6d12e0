/*
 * Sorts refunds newest care date first and splits them into one list per calendar month of each
 * year.
 */
using ValtaRen.Core.Database;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.ViewModels
{
    public static class ListExtensions
    {
        public static List<List<Refund>> GroupByMonthAndYear(this List<Refund> refundList)
        {
            // GroupBy keeps the sorted order, so March 2021 comes before February 2021, and each
            // group stays newest first; an empty input gives an empty outer list.
            return refundList.OrderByDescending(x => x.CareDate)
                              .GroupBy(x => new { x.CareDate.Month, x.CareDate.Year })
                              .Select(x => x.Select(v => v).ToList())
                              .ToList();
        }
    }
}
