/// <summary>
/// One reward from the server: the four ints of a "type_id_count" entry and its kind.
/// </summary>
public class GRewardItem
{
    public int typeId;
    public int itemId;
    public int count;
    public GRewardType type;
}
