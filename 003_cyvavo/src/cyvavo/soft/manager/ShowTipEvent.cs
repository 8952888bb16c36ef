namespace cyvavo.soft.manager
{
    /// <summary>
    /// Shows a progress message; finish is true with the last one.
    /// </summary>
    public delegate void ShowTipEvent(string msg, bool finish = false);
}
