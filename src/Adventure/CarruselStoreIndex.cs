namespace Carrusel
{
    /// <summary>
    /// The world chosen in the carousel, kept in DataApp.indexCarrusel.
    /// </summary>
    public static class CarruselStoreIndex
    {
        public static int GetIndex()
        {
            return DataStore1.dataApp.indexCarrusel;
        }

        public static void SetIndex(int index)
        {
            DataStore1.dataApp.indexCarrusel = index;
            DataStore1.SaveDataApp();
        }
    }
}
