// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
using System;

namespace VideoOS.UI.Common.WPF.Annotations
{
    /// <summary>
    /// Marks a parameter or property that is never null. A marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
