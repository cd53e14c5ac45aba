namespace MightyBox.Utilities.Windows
{
    public enum VirtualKey
    {
    }
}
