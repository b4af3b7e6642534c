/*
 * Pairs an integer value with its display text for a list entry, both set in the constructor.
 */
using System.Windows.Forms;


// --------------------------
// コンボボックスの性質を含んだクラスの定義
// --------------------------
public class ItemSet
{
    public string ItemDisp { get; set; }
    public int ItemValue { get; set; }
    public ItemSet(int value, string display)
    {
        ItemValue = value;
        ItemDisp = display;
    }
}
