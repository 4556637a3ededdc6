namespace CoreTools
{
    /// <summary>
    /// Valores de TpoOptions / TypeQuery.
    /// </summary>
    public enum OptionsQuery
    {
        GetAll = 0,
        GetOne = 1,
        Update = 2,
        Insert = 3,
        Delete = 4
    }
}
