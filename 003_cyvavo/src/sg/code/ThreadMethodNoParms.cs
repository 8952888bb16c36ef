namespace sg.code
{
    /// <summary>
    /// A method with no parameters, handed to Control.Invoke to run on the window's thread.
    /// </summary>
    public delegate void ThreadMethodNoParms();
}
