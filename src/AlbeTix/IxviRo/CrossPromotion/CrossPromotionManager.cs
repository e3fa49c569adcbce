/*
 * Keeps one persistent list of cross-promotion ads parsed from a '#'-separated string, downloads
 * their images one at a time, and hands them out in order to a single waiting callback. The first
 * GetNextAd(callback) call starts the download chain. Each finished download either drops an ad
 * whose image is not available or advances the download index, then tries to serve the waiting
 * callback and starts the next download. A separate read index tracks which ads were served. Ads
 * must be set before the first request, because the chain stops once it reaches the end of the
 * list and is not restarted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeTix.IxviRo.CrossPromotion
{
	public class CrossPromotionManager : MonoBehaviour {
		
		/// <summary>
		/// Set by the first instance to wake; any later copy destroys its own GameObject, so
		/// GetInstance returns null until some Awake has run.
		/// </summary>
		private static CrossPromotionManager s_instance;
		private bool isInitialized = false;
		public bool IsInitialized { 
			get{ 
				return isInitialized; 
			} 
			set { 
				isInitialized = value; 
			} 
		}
		
		private List<CrossPromotionAd> _adsList;
		private int _downloadIndex = 0;
		public int AdsDownloaded{
			get{
				return _downloadIndex + 1;
			}
		}
		private bool _imagesDownloadStarted = false;
		
		public static CrossPromotionManager GetInstance(){
			return s_instance;
		}

		private int _currentIndex = 0;

		public bool isInBubbleMode = false;

		void Awake () 
		{	
			if(s_instance == null) 
			{ 
				s_instance = this; 
				DontDestroyOnLoad (gameObject);

				Initialize();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		private void Initialize(){
			isInitialized = false;
			_adsList = new List<CrossPromotionAd>();

			isInBubbleMode = false;

		}
		/// <summary>
		/// Expected layout is a count followed by that many image URL and link pairs, e.g.
		/// "2#urlA#linkA#urlB#linkB" adds two ads. Fields after the last pair are ignored. Missing
		/// fields or a non-numeric count throw inside the try, so any ads added before the failure
		/// stay in the list and isInitialized stays false. Ads are appended to whatever the list
		/// already holds.
		/// </summary>
		public void SetAds(string crossPromotionString){
			
			try{
				string[] strs = crossPromotionString.Split(new char[] { '#' });
				
				int index = 0;
				int adCount = int.Parse(strs[index]);
				index++;
				
				for(int i = 0; i < adCount; i ++) {
					string imageURL =  strs[index];
					index++;
					string link = strs[index];
					index++;
					
					CrossPromotionAd crossPromotionAd = new CrossPromotionAd(imageURL, link);
					_adsList.Add(crossPromotionAd);

					Debug.Log("IxviRo - Ad correclty added to crossPromotion ads list");
				}
				
				isInitialized = true;
			}catch(System.Exception e){
				Debug.Log("IxviRo - Error parsing cross promotion ads: " + e.ToString());
			}
		}
		
		/// <summary>
		/// Starts the coroutine for the ad at _downloadIndex and passes ImageDownloadedCallback to
		/// it; once the index reaches the list's end, nothing more is started.
		/// </summary>
		private void DownloadNextAdImage(){
			if(_downloadIndex < _adsList.Count){

				StartCoroutine(_adsList[_downloadIndex].DownloadImage(ImageDownloadedCallback));
			}
		}
		
		/// <summary>
		/// Removing a failed ad shifts the next one into the same slot, so the download index only
		/// moves forward when the ad is kept.
		/// </summary>
		public void ImageDownloadedCallback(){
			
			if(!_adsList[_downloadIndex].IsAvailable()){
				_adsList.RemoveAt(_downloadIndex);
			}
			else{
				_downloadIndex ++;
			}
						
			GetNextAd();
			DownloadNextAdImage();
		}
		
		private GetNextAdDelegate _getNextAdCallback;

		
		public delegate void GetNextAdDelegate(CrossPromotionAd crossPromotionAd);
		/// <summary>
		/// Replaces any callback still waiting. If an ad is ready, it is delivered at once;
		/// otherwise it is delivered by a later ImageDownloadedCallback.
		/// </summary>
		public void GetNextAd(GetNextAdDelegate callback){
			if(!_imagesDownloadStarted){
				_imagesDownloadStarted = true;
				DownloadNextAdImage();
			}
			_getNextAdCallback = callback;
			GetNextAd();
		}
		
		/// <summary>
		/// Each ad is handed out once, in order, and the callback is cleared before its one delivery,
		/// so it may ask for the next ad.
		/// Only RestartAdSequence rewinds.
		/// </summary>
		private void GetNextAd(){
			// With no callback waiting, no ad left at the read index, or that ad's image not yet
			// available, nothing happens and the stored callback waits for the next try.
			if(_getNextAdCallback != null && _currentIndex < _adsList.Count && _adsList[_currentIndex].IsAvailable()){
				
				
				int currentIndexToSend = _currentIndex;
				
				_currentIndex ++;
				

				GetNextAdDelegate callback = _getNextAdCallback;
				_getNextAdCallback = null;
				callback(_adsList[currentIndexToSend]);
			}
		}
		
		/// <summary>
		/// Only the read position moves back; the list and the download progress are left as they
		/// are, so the next request gets the first remaining ad again.
		/// </summary>
		public void RestartAdSequence(){
			
			_currentIndex = 0;
		}
		
		public void ExitBubbleMode(){

			// Sends a background touch followed by a release to every controller in the scene;
			// isInBubbleMode is not changed here.
			CrossPromotionController[] controllers = GameObject.FindObjectsOfType<CrossPromotionController>();

			foreach(CrossPromotionController controller in controllers){

				controller.OnBackgroundTouch();
				controller.OnBackgroundRelease();
			}

		}
	}
}
