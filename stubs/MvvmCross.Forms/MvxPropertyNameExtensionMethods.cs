// Stand-in for MvvmCross.Platform.Core.MvxPropertyNameExtensionMethods (MvvmCross 5): property name from a lambda.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace MvvmCross.Platform.Core
{
    public static class MvxPropertyNameExtensionMethods
    {
        public static string GetPropertyNameFromExpression<T>(this object target, Expression<Func<T>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            var property = (body as MemberExpression)?.Member as PropertyInfo;
            if (property == null)
                throw new ArgumentException("Expression must name a property", nameof(expression));
            if (!property.DeclaringType.IsInstanceOfType(target) || property.GetMethod.IsStatic)
                throw new ArgumentException("Property must be an instance property of the target", nameof(expression));
            return property.Name;
        }
    }
}
