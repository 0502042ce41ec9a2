/*
 * A string-keyed dictionary of objects; it adds no members of its own.
 */
using System.Collections.Generic;

namespace Torritix.Asimov.Logger
{
    public interface ILogPropertyDictionary : IDictionary<string, object>
    {
    }
}
