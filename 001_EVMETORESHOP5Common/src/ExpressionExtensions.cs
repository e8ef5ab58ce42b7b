/*
 * Sorts an IQueryable by a property chosen by name at run time. It builds the same expression tree
 * a hand-written OrderBy(c => c.Prop) would produce, so the query provider can translate it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EVMETOR.ESHOP5.Common
{ /// <summary>  
  /// IQueryable<T>扩展方法  
  /// </summary>  
    public static class ExpressionExtensions
    {
        /// <summary>  
        /// 动态OrderBy排序  
        /// </summary>  
        /// <typeparam name="TEntity">实体类型</typeparam>  
        /// <param name="source">源查询类型</param>  
        /// <param name="propertyStr">排序属性名</param>  
        /// <returns></returns>  
        public static IQueryable<TEntity> OrderBy<TEntity>(this IQueryable<TEntity> source, string propertyStr) where TEntity : class
        {
            //构建c=>c.Property;表达式   
            var parameterExpression = Expression.Parameter(typeof(TEntity), "c");
            // Looks up a public instance property by exact, case-sensitive name. An unknown name
            // returns null and makes MakeMemberAccess throw.
            var property = typeof(TEntity).GetProperty(propertyStr);
            // Example: OrderBy("Name") builds c => c.Name and calls Queryable.OrderBy<TEntity,
            // string>, with the key type taken from the property. The sort is ascending.
            var propertyAccessExpression = Expression.MakeMemberAccess(parameterExpression, property);
            //构建c=>c.Property的lambda   
            LambdaExpression orderByExpression = Expression.Lambda(propertyAccessExpression, parameterExpression);
            //构建OrderBy()这个表达式，color=>color.ColorId  
            MethodCallExpression resultExpression = Expression.Call(typeof(Queryable), "OrderBy", new Type[] { typeof(TEntity), property.PropertyType }, source.Expression, Expression.Quote(orderByExpression));
            //完成表达式树的构建并返回对象  
            return source.Provider.CreateQuery<TEntity>(resultExpression);
        }
    }
}
