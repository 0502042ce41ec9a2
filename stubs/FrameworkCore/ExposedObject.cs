// Stand-in for ExposedObject of Torritix.Asimov.FrameworkCore, the maker's own library, which cannot be had here.
// It holds only what the logger calls: From(object), whose member reads return the wrapped object's
// property or field of that name, non-public and inherited ones included.
using System;
using System.Dynamic;
using System.Reflection;

namespace Torritix.Asimov.FrameworkCore
{
    public sealed class ExposedObject : DynamicObject
    {
        private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly object _Object;

        private ExposedObject(object obj)
        {
            _Object = obj;
        }

        public static dynamic From(object obj)
        {
            return new ExposedObject(obj);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            for (Type type = _Object.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(binder.Name, MEMBER_FLAGS);
                if (property != null)
                {
                    result = property.GetValue(_Object, null);
                    return true;
                }

                FieldInfo field = type.GetField(binder.Name, MEMBER_FLAGS);
                if (field != null)
                {
                    result = field.GetValue(_Object);
                    return true;
                }
            }

            result = null;
            return false;
        }
    }
}
