/// <summary>
/// Pages are numbered from 1, so Page4 is 4 and the default value 0 names no page.
/// </summary>
public enum PageCurrent
{
    Page1 = 1, Page2, Page3, Page4
}
