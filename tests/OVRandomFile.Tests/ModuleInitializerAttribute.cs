namespace System.Runtime.CompilerServices;

/// <summary>
/// Marks a method that runs when the assembly loads; net48 lacks the attribute, the compiler
/// knows it by name.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
internal sealed class ModuleInitializerAttribute : Attribute
{
}
