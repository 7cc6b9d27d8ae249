using System.Linq;

namespace GenerateVisioSvg
{
    internal static class Clone
    {
        /// <summary>
        /// Copies the value of every public property that the source can read and the target,
        /// under the same name and type, can write.
        /// </summary>
        public static void CopyObject(object target, object source)
        {
            foreach (var property in source.GetType().GetProperties().Where(p => p.CanRead))
            {
                var targetProperty = target.GetType().GetProperty(property.Name);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                    targetProperty.SetValue(target, property.GetValue(source));
            }
        }
    }
}
