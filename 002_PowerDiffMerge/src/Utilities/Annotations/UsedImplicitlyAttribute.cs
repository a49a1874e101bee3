using System;

namespace Utilities.Annotations
{
    /// <summary>
    /// Marks a symbol that is used only implicitly (e.g. created by reflection from a
    /// configuration), so it is not reported as unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
