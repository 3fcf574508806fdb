namespace GameDataEditor
{
    public interface IGDEPropertyNowcar
    {
        string nowcar { get; set; }
    }

    // Shares this file: MSBuild takes IGDEPropertyNowCar.cs and IGDEPropertyNowcar.cs for one file.
    public interface IGDEPropertyNowCar
    {
        string nowCar { get; set; }
    }
}
