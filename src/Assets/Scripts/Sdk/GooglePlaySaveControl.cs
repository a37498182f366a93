/*
 * On a cloud load, passes the string to GameBean.setCloudData, shows a tip and closes the cloud
 * panel; a save shows a tip and closes it; a load error only tips.
 */
using UnityEngine;

public class GooglePlaySaveControl : MonoBehaviour
{
	public void OnGoogleSignInCompleted()
	{
	}

	public void OnSnapshotLoaded(string cloudData)
	{
		GameBean.setCloudData (cloudData);
		TipsControl.instance.showCloudTips ("key_cloudLoadDone");
		SettingControl.instance.click_closeCloud ();
		Debug.Log("云存档读取成功!");
	}
	public void OnSnapshotSaved()
	{
		TipsControl.instance.showCloudTips ("key_cloudSaveDone");
		SettingControl.instance.click_closeCloud ();
		Debug.Log("云存档保存成功!");
	}
	public void OnSnapshotLoadedErr()
	{
		TipsControl.instance.showCloudTips ("key_cloudLoadErr");
	}
}
