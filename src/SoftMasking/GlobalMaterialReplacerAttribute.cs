/*
 * Marker attribute allowed only on classes; it carries no data.
 */
using System;


namespace SoftMasking
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GlobalMaterialReplacerAttribute : Attribute
    { }
}
