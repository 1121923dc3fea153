/*
 * Builds boolean combinators over Func<bool> delegates. All, Any and Not return new delegates that
 * call their inputs only when invoked, stopping at the first result that decides the outcome.
 */
using System;
using System.Linq;

public class BoolFunc
{
    public static Func<bool> TRUE = BoolFunc.True;
    public static Func<bool> FALSE = BoolFunc.False;
    public static bool True() => true;
    public static bool True(params Func<bool>[] funcs) => 
            !funcs.Any(f => !f());
    public static bool False() => false;
    public static Func<bool> All(params Func<bool>[] funcs) => 
            All(true, funcs);
    /// <summary>
    /// Compares each result to value, so All(false, a, b) is true only when both return false; an
    /// empty list gives true.
    /// </summary>
    public static Func<bool> All(bool value, params Func<bool>[] funcs) => 
            () => !funcs.Any(f => f() != value);
    public static Func<bool> Any(params Func<bool>[] funcs) => 
            Any(true, funcs);
    public static Func<bool> Any(bool value, params Func<bool>[] funcs) => 
            () => funcs.Any(f => f() == value);
    public static Func<bool> Not(Func<bool> func) => 
            () => !func();
    /// <summary>
    /// True only when func and every extra func return false.
    /// </summary>
    public static Func<bool> Not(Func<bool> func, params Func<bool>[] funcs) =>
            () => !func() && !funcs.Any(f => f());
}
