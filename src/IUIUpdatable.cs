/// <summary>
/// Contract for panels that redraw from current data when UpdateUI is called.
/// </summary>
public interface IUIUpdatable
{
    void UpdateUI();
}
