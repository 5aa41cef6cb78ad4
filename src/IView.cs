/// <summary>
/// A view that redraws itself from a data object of type T.
/// </summary>
public interface IView<T>
{
    void UpdateView(T data);
}
