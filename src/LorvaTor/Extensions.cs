/*
 * Small extension helpers: null-checked delegate calls, a null check that logs an error, and a
 * loop that skips null items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    public static class Extensions
    {
        /// <summary>
        /// A null action is skipped without error; the Action&lt;T&gt; form does the same.
        /// </summary>
        public static void InvokeSafe(this Action i_Action)
        {
            if (i_Action != null)
            {
                i_Action();
            }
        }

        public static void InvokeSafe<T>(this Action<T> i_Action, T i_Value)
        {
            if (i_Action != null)
            {
                i_Action(i_Value);
            }
        }

        /// <summary>
        /// Logs an error naming the owner, method and field when the object is null.
        /// </summary>
        public static void ShowDebugErrorIfNull(this object i_Object, string i_Owner, string i_Method, string i_Field)
        {
            if (i_Object == null)
            {
                Debug.LogErrorFormat("{0}-{1}(): {2} is null", i_Owner, i_Method, i_Field);
            }
        }

        /// <summary>
        /// Only the items are null-checked; a null i_Items throws when foreach starts.
        /// </summary>
        public static void ForEachIfNotNull<T>(this IEnumerable<T> i_Items, Action<T> i_Action)
        {
            foreach (T item in i_Items)
            {
                if (item != null)
                {
                    i_Action(item);
                }
            }
        }
    }
}
