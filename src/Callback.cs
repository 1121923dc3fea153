/*
 * Declares the no-argument callback type used by the Bezier mover and the logic scheduler.
 */
namespace CommonWorkFlow
{
    public delegate void Callback();
}
