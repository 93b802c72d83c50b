namespace UI
{
    /// <summary>
    /// Where the query face comes from. Program.input holds one of these, and FormSearch saves it
    /// to the ini file as "input".
    /// </summary>
    public static class Inputs
    {
        public const string Image = "Image";
        public const string Webcam = "Webcam";
    }
}
