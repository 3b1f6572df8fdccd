// Stand-in for the maker's IronBug library (IronBug.Pagination), which is not served:
// only the members that WeltaTra calls. A PagedQuery runs when the page or the total is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace IronBug.Pagination
{
    public class PaginationFilter
    {
        public int CurrentPage { get; set; } = 1;

        public int ItemsPerPage { get; set; } = 10;

        public string Predicate { get; set; }

        public bool Reverse { get; set; }
    }

    public interface IPagedQuery
    {
        IList GetPage();

        int Count();
    }

    public class PagedQuery<T> : IPagedQuery
    {
        private readonly IQueryable<T> _query;
        private readonly PaginationFilter _filter;
        private readonly Dictionary<string, Func<IQueryable<T>, bool, IQueryable<T>>> _sorters = new Dictionary<string, Func<IQueryable<T>, bool, IQueryable<T>>>();

        public PagedQuery(IQueryable<T> query, PaginationFilter filter)
        {
            _query = query;
            _filter = filter;
        }

        public void AddSorterField<TKey>(Expression<Func<T, TKey>> field)
        {
            var name = ((MemberExpression)field.Body).Member.Name;
            _sorters[name] = (query, reverse) => reverse ? query.OrderByDescending(field) : query.OrderBy(field);
        }

        public IList GetPage()
        {
            var query = _query;
            if (_filter.Predicate != null && _sorters.TryGetValue(_filter.Predicate, out var sorter))
            {
                query = sorter(query, _filter.Reverse);
            }

            if (_filter.ItemsPerPage > 0)
            {
                query = query.Skip((_filter.CurrentPage - 1) * _filter.ItemsPerPage).Take(_filter.ItemsPerPage);
            }

            return query.ToList();
        }

        public int Count()
        {
            return _query.Count();
        }
    }

    public static class PaginationExtensions
    {
        public static PagedQuery<T> Paginate<T>(this IQueryable<T> query, PaginationFilter filter)
        {
            return new PagedQuery<T>(query, filter);
        }
    }
}
