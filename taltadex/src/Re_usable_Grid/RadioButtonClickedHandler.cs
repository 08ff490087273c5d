namespace taltadex.Re_usable_Grid
{
    /// <param name="state">The state.</param>
    public delegate void RadioButtonClickedHandler(bool state);
}
