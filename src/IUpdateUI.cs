/// <summary>
/// A UI counter that redraws its value on request.
/// </summary>
public interface IUpdateUI
{
    void UpdateInfo();
}
