/// <summary>
/// The pages of the game; a page's name is its scene's name. PBase's range tests rest on this
/// order.
/// </summary>
public enum PageNumber
{
    P001,
    P002,
    P002_1,
    P003,
    P004,
    P004_1,
    P005,
    P006,
    P006_1,
    P007,
    P008,
    P008_1,
    P009,
    P010,
    P010_1,
    P011,
    P011_1,
    P012,
    P012_1,
    P013,
    P014,
    P015,
    P021,
    P031,
    P101,
    P102,
    P104,
    P105,
    P106,
    P107,
    P201,
    P202,
}
