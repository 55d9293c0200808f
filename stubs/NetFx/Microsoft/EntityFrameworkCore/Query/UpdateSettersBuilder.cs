// Stand-in: EF Core 10 UpdateSettersBuilder<TSource> (the setters given to ExecuteUpdateAsync) for EF Core 3.1 on net48.
using System.Linq.Expressions;

namespace Microsoft.EntityFrameworkCore.Query;

public sealed class UpdateSettersBuilder<TSource>
{
    internal List<(LambdaExpression Property, object? Value)> Setters { get; } = [];

    public UpdateSettersBuilder<TSource> SetProperty<TProperty>(Expression<Func<TSource, TProperty>> propertyExpression, TProperty valueExpression)
    {
        Setters.Add((propertyExpression, valueExpression));
        return this;
    }
}
