// Stand-in: EF Core 8 IMutableProperty.SetValueConverter(Type) for EF Core 3.1 on net48. In namespace
// Microsoft.EntityFrameworkCore (like EF 3.1's own MutablePropertyExtensions), which its callers import.
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Microsoft.EntityFrameworkCore;

public static class IMutablePropertyExtensions
{
    extension(IMutableProperty property)
    {
        public void SetValueConverter(Type? converterType)
        {
            property.SetValueConverter(converterType == null ? null : (ValueConverter)Activator.CreateInstance(converterType));
        }
    }
}
