namespace RensaTor.Common.Compatibility.Net20
{
    /// <summary>
    /// A method with no parameters and no result.
    /// </summary>
    public delegate void Action();

    /// <summary>
    /// A method with two parameters and no result.
    /// </summary>
    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);

    /// <summary>
    /// A method with no parameters that returns a result.
    /// </summary>
    public delegate TResult Func<TResult>();

    /// <summary>
    /// A method with one parameter that returns a result.
    /// </summary>
    public delegate TResult Func<T, TResult>(T arg);

    /// <summary>
    /// A method with two parameters that returns a result.
    /// </summary>
    public delegate TResult Func<T1, T2, TResult>(T1 arg1, T2 arg2);
}
