using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Fetches the score distribution, builds the rows, highlights the player's best score and submits
/// scores.
/// </summary>
public class Leaderboard : MonoBehaviour {
	public GameObject leaderboardContent;
	public GameObject waitIcon;
	public GameObject noWifiIcon;
	public ScrollRect scrollRect;
	private RectTransform scrollTo;
	public TextAsset keysFile;
	private string[] keys;

	public int totalTries;
	public int numberOfPeopleThatFinished;
	public GameObject numberOfUsersText;

	public Color rowColor1;
	public Color rowColor2;
	public Color highlightedColor;
	public Color highlightedBackgroundColor;

	private bool loadingLeaderboard;

	public string mainUrl = "http://live-games.example/rope";
	public Dictionary<int, int> scores = new Dictionary<int, int>();

	// Use this for initialization
	void Start () {
		// keysFile holds comma-separated keys. Score n uses entry n-1, so it needs at least 500
		// entries.
		keys = keysFile.text.Split(',');
	}

	public void GetLeaderboard() {
		//Workaround since the scroll inertia gets reactivated after the leaderboard has been opened, it really helps to disable it quickly but still not completely effective
		if(scrollRect.gameObject.activeInHierarchy) {
			scrollRect.StopMovement();//do this to try to avoid snap to your score button bug
		}
		// The flag stays set while a request runs and is cleared on both success and error.
		if(!loadingLeaderboard) {//block start of multiple leaderboard requests, to avoid crashes/bugs
			StartCoroutine(_GetLeaderboardRequest());
		}
	}

	public void SubmitScore(int score) {
		StartCoroutine(_SubmitScoreRequest(score));
	}

	private IEnumerator _SubmitScoreRequest(int score) {
		// Scores outside 1..500 are dropped without a request.
		if(score > 0 && score <= 500) {//online live score server, only scores from 1 to 500 are submitted, other values are skipped
			WWWForm form = new WWWForm();
			form.AddField("score", score);
			// For example, score 7 sends keys[6].
			form.AddField("generated_key", keys[score - 1]);

			using (UnityWebRequest www = UnityWebRequest.Post(mainUrl + "/submit.php", form)) {
	        	yield return www.SendWebRequest();

		        if (www.isNetworkError || www.isHttpError) {
		            Debug.Log(www.error);
		        }
		    }
	    }
	}


	private IEnumerator _GetLeaderboardRequest() {
		noWifiIcon.SetActive(false);
		
		//Empty list before the request is sent so that the container doesn't contain wrong data
		scrollRect.inertia = false;
		loadingLeaderboard = true;
		// Destroy is deferred, so the old rows disappear at the end of the frame.
		EmptyLeaderboard();
		waitIcon.SetActive(true);

		//send the main leaderboard request
		using (UnityWebRequest www = UnityWebRequest.Get(mainUrl)) {
	    	yield return www.Send();

	        if (www.isNetworkError || www.isHttpError) {
	            Debug.Log(www.error);
	            loadingLeaderboard = false;
				
				waitIcon.SetActive(false);
				noWifiIcon.SetActive(true);
	        }
	        else {
	        	totalTries = 0;
				numberOfPeopleThatFinished = 0;

				waitIcon.SetActive(false);
	        	string response = www.downloadHandler.text;
	        	loadingLeaderboard = false;
	        	//Parse the response  send by server
	        	string[] lines = response.Split('|');
				int count = 0;

				//Clear dictionary
				scores.Clear();

				//Parse the request to get the leaderboard content, populate dictionary
				foreach(string dataString in lines) {
					if(dataString.Length > 0) {//avoid line with no data
						string[] lineContent = dataString.Split(',');
				        // Records with fewer than 2 or more than 3 fields, or a zero count, are
				        // skipped and get no row number.
				        if(lineContent.Length >= 2 && lineContent.Length <= 3/*workaround for suspicious parts of the server output*/ && lineContent[1] != "0") {
							count++;
							//Instantiate user row into the leaderboard
							GameObject item = (GameObject) Instantiate(Resources.Load("Prefabs/LeaderboardUserRow"));
							item.transform.SetParent(leaderboardContent.transform);
							item.transform.localScale = new Vector3(1, 1, 1);//avoid scale bug

							//Populate user row user data
							item.transform.GetChild(0).gameObject.GetComponent<Text>().text = count + ") " + lineContent[0] + "";
							item.transform.GetChild(1).gameObject.GetComponent<Text>().text = lineContent[1] + "";

							// A non-numeric count throws here and stops the rest of the parse.
							totalTries += int.Parse(lineContent[1]);

							//Color the row
							if(count % 2 == 0) {
								item.GetComponent<Image>().color = rowColor1;
							}
							else {
								item.GetComponent<Image>().color = rowColor2;
							}
							//change colors if it's the highlighted score (player user score)
							if((int.Parse(lineContent[0]) == this.GetComponent<GameManager>().arcadeBestScore)) {
								item.transform.GetChild(0).gameObject.GetComponent<Text>().color = highlightedColor;
								item.transform.GetChild(1).gameObject.GetComponent<Text>().color = highlightedColor;
								item.transform.GetChild(2).gameObject.GetComponent<Text>().color = highlightedColor;
								item.transform.GetChild(3).gameObject.GetComponent<Image>().color = highlightedColor;
								item.GetComponent<Image>().color = highlightedBackgroundColor;
								
								
								scrollTo = item.GetComponent<RectTransform>();//very bad code but whatever
							}
							else {//hide "YOU" label
								item.transform.GetChild(2).gameObject.SetActive(false);
							}

							//count the number of people that finished
							if(lineContent[0] == "500") {
								numberOfPeopleThatFinished += int.Parse(lineContent[1]);
							}
									 
							//Store scores in local dictionary in case you want to perform line charting
							scores.Add(int.Parse(lineContent[0]), int.Parse(lineContent[1]));
						}
					}
				}

				//I have to do this afterwards as the wait time needed by the game allows the UI to get generated correctly 
				if(scrollRect.gameObject.activeInHierarchy) {////don't snapo to your score if the leaderboard isn't open, it can cause bugs
					// Snapping happens only after all rows exist, so the target position is final.
					SnapToYourScoreRow();
				}

				// When the total is zero, the summary text is left as it was.
				if(totalTries > 0) {
					string numberOfUsersString = string.Empty;
					numberOfUsersString = totalTries + " people tried\n";


					if(numberOfPeopleThatFinished == 0) {
						numberOfUsersString += "NO ONE";
					}
					else {
						numberOfUsersString += "ONLY " + numberOfPeopleThatFinished;
					}

					numberOfUsersString += " reached the end";
					numberOfUsersText.GetComponent<Text>().text = numberOfUsersString;
				}
	        }
	    }
	}


	//Calculate how many people got at least the given score
	public int CountHowManyUsersGotSoFar(int score) {
		// Adds the counts of every score from score to 500. For example, with {498:2, 500:3}, the
		// result for 498 is 5.
		int count = 0;
		for(int i = 500; i >= score; i--) {
			if(scores.ContainsKey(i)) {
				count += scores[i];
			}
		}
		return count;
	}

	//Remove items from list
	public void EmptyLeaderboard() {
		foreach(Transform child in leaderboardContent.transform) {
			GameObject.Destroy(child.gameObject);
		}
	}

	//Jump to location in scroll view
	public void SnapToYourScoreRow() {
		SnapTo(scrollTo);
	}

	public void SnapTo(RectTransform target) {
		if(target) {//check for null also
			scrollRect.StopMovement();
			Canvas.ForceUpdateCanvases();
			// Moves the content so the target's position lines up with the scroll rect's pivot.
			leaderboardContent.GetComponent<RectTransform>().anchoredPosition =
				(Vector2)scrollRect.transform.InverseTransformPoint(leaderboardContent.GetComponent<RectTransform>().position)
				- (Vector2)scrollRect.transform.InverseTransformPoint(target.position);
		}
		
		//workaround: add latency so that the scroll rect is not disabled after the game has loaded anyway
		Invoke("EnableScrollInertia", 0.4f);
	}


	//Enable "inertia" from Unity, as it's supposed to
	void EnableScrollInertia() {
		scrollRect.inertia = true;
	}
}
