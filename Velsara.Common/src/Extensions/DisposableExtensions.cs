/*
 * Uses reflection to dispose each property and field whose declared type implements IDisposable,
 * then sets it to null where it can be written. Properties are handled before fields. For each
 * member, an ObjectDisposedException or TargetInvocationException is swallowed so one failing
 * member does not stop the rest; other exceptions propagate.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Velsara.Common.Extensions
{
    public static class DisposableExtensions
    {
        public static void DisposeAllDisposableMembers(this IDisposable disposable)
        {
            var objectType = disposable.GetType();

            // Selection is by declared member type: a member typed as object that holds a
            // disposable is not included.
            var propertiesToDispose = objectType.GetRuntimeProperties().Where(x => typeof(IDisposable).IsAssignableFrom(x.PropertyType));
            var fieldsToDispose = objectType.GetRuntimeFields().Where(x => typeof(IDisposable).IsAssignableFrom(x.FieldType));

            // Properties go first. For an auto-property with a setter, the backing field is then already null
            // and is skipped, so nothing is disposed twice.
            foreach (var property in propertiesToDispose)
            {
                try
                {
                    var objectToDispose = property.GetValue(disposable) as IDisposable;
                    if (objectToDispose != null)
                    {
                        objectToDispose.Dispose();
                        // A property without a setter is disposed but keeps its reference, so a
                        // later call disposes that object again; an ObjectDisposedException from
                        // that is ignored.
                        if (property.CanWrite)
                            property.SetValue(disposable, null);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }

            foreach (var field in fieldsToDispose)
            {
                try
                {
                    var objectToDispose = field.GetValue(disposable) as IDisposable;
                    if (objectToDispose != null)
                    {
                        objectToDispose.Dispose();
                        field.SetValue(disposable, null);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
        }
    }
}
