namespace Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers
{
    /// <summary>
    /// Implementers expose Filter so views can hide items that fail the predicate.
    /// </summary>
    public interface IHasFilter<T>
    {
        // Predicate Delegate를 통과하지 못하는 항목을 필터링합니다.
        event global::System.Func<T, bool> Filter;
    }
}
