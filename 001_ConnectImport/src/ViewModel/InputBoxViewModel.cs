namespace ConnectImport.ViewModel
{
    /// <summary>
    /// Response starts as the default value given.
    /// </summary>
    class InputBoxViewModel
    {
        public string Prompt { get; }
        public string Title { get; }
        public string Response { get; set; }

        public InputBoxViewModel(string Prompt, string Title, string Default)
        {
            this.Prompt = Prompt;
            this.Title = Title;
            Response = Default;
        }
    }
}
