/*
 * Static map from a type to one shared instance; Register stores it under the exact T given and
 * replaces any earlier one.
 */
using System;
using System.Collections.Generic;

namespace Mirovel.Common
{
    public static class DIContainer
    {
        static Dictionary<Type, object> instances = new Dictionary<Type, object>();

        /// <summary>
        /// 以接口注册实例
        /// </summary>
        public static void Register<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static T Resolve<T>()
        {
            // An unregistered T throws KeyNotFoundException.
            return (T)instances[typeof(T)];
        }
    }
}
