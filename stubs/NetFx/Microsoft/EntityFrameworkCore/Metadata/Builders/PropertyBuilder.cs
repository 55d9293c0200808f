// Stand-in: EF Core 5 PropertyBuilder<T>.HasConversion(convertTo, convertFrom, ValueComparer) for EF Core 3.1 on net48.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Microsoft.EntityFrameworkCore.Metadata.Builders;

public static class PropertyBuilderExtensions
{
    extension<TProperty>(PropertyBuilder<TProperty> builder)
    {
        public PropertyBuilder<TProperty> HasConversion<TProvider>(Expression<Func<TProperty, TProvider>> convertToProviderExpression,
            Expression<Func<TProvider, TProperty>> convertFromProviderExpression, ValueComparer? valueComparer)
        {
            builder.HasConversion(convertToProviderExpression, convertFromProviderExpression);
            builder.Metadata.SetValueComparer(valueComparer);

            return builder;
        }
    }
}
