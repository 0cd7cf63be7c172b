namespace ConnectImport.Model
{
    /// <summary>
    /// What the import window's tree shows: the companies to import (ImportTreeView) or the
    /// history of the imports (Histories).
    /// </summary>
    public class GenericTreeViewObject
    {
    }
}
