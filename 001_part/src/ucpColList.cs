/// <summary>
/// UCP_COL_LIST_BEGIN is pinned at 0, so PERSISTENT and SEPARATE take 1 and 2.
/// </summary>
public enum ucpColList
{
	UCP_COL_LIST_BEGIN = 0,
	UCP_COL_LIST_PERSISTENT,
	UCP_COL_LIST_SEPARATE,
};
