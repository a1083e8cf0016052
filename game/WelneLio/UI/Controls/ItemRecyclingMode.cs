namespace WelneLio.UI.Controls
{
    /**
        Recycling 아이템들을 숨기고 재사용 한다.
        ClearWhenEmpty 재사용하지 않는다. 아이템가 0개 되었을 때 모두 리셋한다. 끄고 켤 때 리셋하지 않는다.
        Clear 아이템가 0개 되었을 때 모두 리셋한다.
        */
    public enum ItemRecyclingMode
    {
        Recycling = 0,
        ClearWhenEmpty,
        Clear
    }
}
