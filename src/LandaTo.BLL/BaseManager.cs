/*
 * Keeps an in-memory list of T loaded through FileHelper under a collection name and offers simple
 * queries over it. SaveChanges writes the whole list back, and changes to Context persist only
 * once it is called.
 */
using LandaTo.Core;
using LandaTo.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LandaTo.BLL
{
    public class BaseManager<T>
    {
        private String Collection { get; set; }

        public List<T> Context { get; set; }

        public BaseManager(String collection)
        {
            // A null or empty name falls back to the full name of T, which SaveChanges then uses
            // as the collection name.
            Collection = String.IsNullOrEmpty(collection) ? typeof(T).ToString() : collection;
            OperationResult result = FileHelper.ReadObject<List<T>>(collection);

            if (result.IsSuccess)
            {
                Context = (List<T>)result.ReturnObject;
            }

            // A failed read or a null result leaves an empty list, so queries after this
            // constructor work on an empty list rather than null.
            if (Context == null)
            {
                Context = new List<T>();
            }
        }

        public BaseManager(String collection, List<T> context)
        {
            Collection = String.IsNullOrEmpty(collection) ? typeof(T).ToString() : collection;
            // The given list is kept as is and nothing is read from storage.
            Context = context;
        }

        public T FirstOrDefault(Func<T, bool> expression = null)
        {
            if (expression == null)
            {
                return Context.FirstOrDefault();
            }
            return Context.FirstOrDefault(expression);
        }

        public List<T> ExecuteList(Func<T, bool> expression = null)
        {
            if (expression == null)
            {
                // ToList builds a new list, so adding or removing items on the result leaves
                // Context unchanged.
                return Context.ToList();
            }
            return Context.Where(expression).ToList();
        }

        public OperationResult SaveChanges()
        {
            return FileHelper.WriteObject(Collection, Context);
        }
    }
}
