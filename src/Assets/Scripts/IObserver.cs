/// <summary>
/// Callback for data events; observers register through DataMng.AddObserver.
/// </summary>
public interface IObserver
{
	void OnNotify(Constant.DataEvent e);
}
