// Where a navigation route is drawn: in the world, on the mini map, or both.
[System.Flags]
public enum NavigationOption
{
    World = 1,
    Map = 2,
    Both = World | Map,
}
