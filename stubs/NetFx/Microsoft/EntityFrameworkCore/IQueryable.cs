// Stand-in: EF Core 7-10 ExecuteUpdateAsync/ExecuteDeleteAsync and EF Core 9 ToHashSetAsync on IQueryable<T>
// for EF Core 3.1 on net48. The bulk operations read the keys of the rows the query selects, then run one
// UPDATE/DELETE by those keys straight against the database (no change tracking, like EF Core 7+).
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Storage;

namespace Microsoft.EntityFrameworkCore;

public static class IQueryableExtensions
{
    extension<TSource>(IQueryable<TSource> source)
    {
        public async Task<HashSet<TSource>> ToHashSetAsync(CancellationToken cancellationToken = default)
        {
            return new HashSet<TSource>(await source.ToListAsync(cancellationToken));
        }
    }

    extension<TSource>(IQueryable<TSource> source) where TSource : class
    {
        public async Task<int> ExecuteUpdateAsync(Action<UpdateSettersBuilder<TSource>> setPropertyCalls, CancellationToken cancellationToken = default)
        {
            var setters = new UpdateSettersBuilder<TSource>();
            setPropertyCalls(setters);

            var context = GetContext(source);
            var entityType = context.Model.FindEntityType(typeof(TSource))!;
            var values = new List<object?>();
            // Each setter's value is a constant, fixed when setPropertyCalls runs. EF Core's own
            // builder also takes a value worked out from the row itself, which this stub's builder
            // does not accept.
            var set = setters.Setters.Select(s =>
                Column(context, entityType.FindProperty(MemberName(s.Property.Body))!, s.Value, values));

            return await ExecuteByKeysAsync(source, context, entityType, "UPDATE ", " SET " + string.Join(", ", set.ToList()), values, cancellationToken);
        }

        public async Task<int> ExecuteDeleteAsync(CancellationToken cancellationToken = default)
        {
            var context = GetContext(source);
            var entityType = context.Model.FindEntityType(typeof(TSource))!;

            return await ExecuteByKeysAsync(source, context, entityType, "DELETE FROM ", "", [], cancellationToken);
        }
    }

    private static async Task<int> ExecuteByKeysAsync<TSource>(IQueryable<TSource> source, DbContext context, IEntityType entityType,
        string statement, string setters, List<object?> values, CancellationToken ct) where TSource : class
    {
        // The keys of the selected rows, read without tracking.
        var keyProperties = entityType.FindPrimaryKey()!.Properties;
        var p = Expression.Parameter(typeof(TSource), "p");
        var keySelector = Expression.Lambda<Func<TSource, object[]>>(Expression.NewArrayInit(typeof(object),
            keyProperties.Select(k => Expression.Convert(Expression.Property(p, k.PropertyInfo!), typeof(object)))), p);
        var keys = await source.AsNoTracking().Select(keySelector).ToListAsync(ct);
        // When the query selects no rows, no statement reaches the database and 0 is returned. EF
        // Core sends its single UPDATE or DELETE anyway, which also yields 0.
        if (keys.Count == 0)
            return 0;

        var where = keys.Select(row => "(" + string.Join(" AND ",
            keyProperties.Select((k, i) => Column(context, k, row[i], values))) + ")");
        var helper = context.GetService<ISqlGenerationHelper>();
        var table = helper.DelimitIdentifier(entityType.GetTableName(), entityType.GetSchema());
        var sql = new StringBuilder(statement).Append(table).Append(setters).Append(" WHERE ").Append(string.Join(" OR ", where));

        return await context.Database.ExecuteSqlRawAsync(sql.ToString(), values, ct);
    }

    // "column" = {n}, with the value converted to its stored form (value converters, enums).
    private static string Column(DbContext context, IProperty property, object? value, List<object?> values)
    {
        var converter = property.GetValueConverter() ?? property.FindRelationalMapping()?.Converter;
        values.Add(value == null || converter == null ? value : converter.ConvertToProvider(value));

        return context.GetService<ISqlGenerationHelper>().DelimitIdentifier(property.GetColumnName()) + " = {" + (values.Count - 1) + "}";
    }

    private static string MemberName(Expression body)
    {
        while (body is UnaryExpression unary)
            body = unary.Operand;

        return ((MemberExpression)body).Member.Name;
    }

    // The context a query of EF Core 3.1 belongs to (EntityQueryProvider -> QueryCompiler -> QueryContextFactory).
    private static DbContext GetContext(IQueryable source)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var compiler = source.Provider.GetType().GetField("_queryCompiler", flags)!.GetValue(source.Provider);
        var factory = compiler.GetType().GetField("_queryContextFactory", flags)!.GetValue(compiler);
        var dependencies = (QueryContextDependencies)factory.GetType().GetField("_dependencies", flags)!.GetValue(factory);

        return dependencies.CurrentContext.Context;
    }
}
