/*
 * Holds one page's number and the list of its content entries.
 */
using System.Collections.Generic;

public class ViewDatePage
{
    public PageCurrent IdPage { get; set; }
    public List<ContentsPage> Contents { get; set; }
}
