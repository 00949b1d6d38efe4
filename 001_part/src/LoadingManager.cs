/*
 * Drives an NGUI progress bar for a batch of file loads. setLoadiong sets the total and shows the
 * bar, and incrementSliderValue advances it by one file. While isAssetbundle is set, Update adds
 * the current download's partial progress, and endLoadiong hides the bar and disposes the
 * download.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	//ロード中判定
	public bool isLoading;
	public bool isAssetbundle;
	public float count;//ロードファイル件数
	public float endCount;//完了件数
	private float previousProgress;
	private UISlider slider;

	void Start () 
	{
		isLoading = false;
		isAssetbundle = false;
		slider = GetComponent<UISlider>();
		previousProgress = 0.0f;
	}
	
	void Update ()
	{
		if(isLoading)
		{

			if(!slider.enabled)
			{
				slider.enabled = true;
				slider.transform.FindChild("Background").GetComponent<UISprite>().enabled = true;
				slider.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = true;
				slider.transform.FindChild("Label_count").GetComponent<UILabel>().enabled = true;
			}
			slider.transform.FindChild("Label_count").GetComponent<UILabel>().text = endCount.ToString() + " / " + count.ToString();
			if(null != AssetBundleManager.www && isAssetbundle)
			{
				// Each finished file is worth 1/count, plus the current file's fraction; with
				// count 4, endCount 1 and progress 0.5, the value is 0.125 + 0.25 = 0.375.
				slider.sliderValue = AssetBundleManager.www.progress * (1f / count) + endCount * (1f / count);
				previousProgress = AssetBundleManager.www.progress;
			}

		}else{
			if(slider.enabled)
			{
				slider.enabled = false;
				slider.transform.FindChild("Background").GetComponent<UISprite>().enabled = false;
				slider.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;	
				slider.transform.FindChild("Label_count").GetComponent<UILabel>().enabled = false;
			}
		}
	}

	public void setLoadiong(float value)
	{
		count = value;
		previousProgress = 0f;
		endCount = 0f;
		slider.sliderValue = 0f;
		isLoading = true;
	}
	
	public void addLoadiong(float value)
	{
		// Raises the total but resets the finished count to 0.
		count += value;
		previousProgress = 0f;
		endCount = 0f;
	}

	public void incrementSliderValue()
	{
		endCount++;
		slider.sliderValue += 1f / count;
		Debug.Log("count:"+count);
		Debug.Log("endCount:"+endCount);
	}

	public void endLoadiong()
	{
		isLoading = false;
		if(null != AssetBundleManager.www){
			AssetBundleManager.www.Dispose();
		}
		AssetBundleManager.www =null;
	}


}
