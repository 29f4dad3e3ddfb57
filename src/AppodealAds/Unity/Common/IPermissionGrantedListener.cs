/*
 * Declares two permission-result callbacks, each handed an int result code whose meaning this
 * interface does not define.
 */
namespace AppodealAds.Unity.Common
{
	public interface IPermissionGrantedListener
	{
		void writeExternalStorageResponse(int result);
		void accessCoarseLocationResponse(int result);
	}
}
