/*
 * One uilist table entry; the constructor sets every property, exposing the numeric id as UILib.
 */
namespace GameHall
{
    /// <summary>
    /// UI ids of the uilist table.
    /// </summary>
    public enum UILib : uint
    {
        alert = 100200001,
    }

    public class UIAsset
    {
        public UIAsset(uint id, string name, string url, int version)
        {
            // The cast is unchecked: an id with no UILib member, such as 5, stays (UILib)5.
            ID = (UILib)id;
            Name = name;
            Url = url;
            Version = version;
        }

        public UILib ID { get; private set; }

        public string Name { get; private set; }

        public string Url { get; private set; }

        public int Version { get; private set; }
    }
}
