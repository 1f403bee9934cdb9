/*
 * Runs the level-complete screen. ShowInfo works out the first-win and star rewards, saves level
 * unlocks and stars in PlayerPrefs, credits coins and shows the first stat line. info1, info2,
 * info3 and Hit then follow as an Invoke chain, each showing the next stat line and lighting the
 * star it earned, and Hit finally scales in the stamp and the reward panels.
 */
using UnityEngine;
using Holoville.HOTween;

public class WinMenu : MonoBehaviour
{
    // Use this for initialization
	void Start ()
    {
	}
	public EasyFontTextMesh[] levelinfotxt;
    /// <summary>
    /// Prefixes for the time, accident and damage lines, in the same order as levelinfotxt, stars
    /// and iss.
    /// </summary>
    public string[] levelinfoHead=new string[3]{"TIME:                    ","ACCIDENT:            ","DAMAGE:               "};
	public EasyFontTextMesh rewardtxt;
	public tk2dSprite[] stars;
	/// <summary>
	/// One flag per star, set to 1 when this run meets that star's target; the later steps read it
	/// to colour lines and light stars.
	/// </summary>
	public int[] iss;
	public Transform hit;
    
    public Transform starBonusParent;
    public float starsRewardValue;
    public EasyFontTextMesh starGradeCounttxt;
	public EasyFontTextMesh starGradeRatiotxt;
    public EasyFontTextMesh starGradeTotalBonustxt;
    public EasyFontTextMesh totalBouns;
    public int oldStarsGrade;
    public int newStarsGrade;

    public int rewardvalue;
    public string info = "T";
    int starSoundNumber = 1;
    /// <summary>
    /// Coins paid for each star earned for the first time.
    /// </summary>
    public int starRward = 15000;
    public void ShowInfo()
    {
        // Resets all per-run values, so ShowInfo can be called again for another win.
        rewardvalue = 0;
        
		for(int i=0;i<stars.Length;i++)
		{
			stars[i].color=new Color(0.3f,0.3f,0.3f);	
			iss[i]=0;
		}	
		// Unlocks the next level unless this is the last one.
		if(Main.Sington().nowLevel<Main.Sington().TotalLevelCount)
		{
			if(PlayerPrefs.GetInt("Level"+(Main.Sington().nowLevel+1),0)==0)
			{
				PlayerPrefs.SetInt("Level"+(Main.Sington().nowLevel+1),1);
			}
			
		}
        starsRewardValue = 0;
        newStarsGrade = 0;
        starSoundNumber = 1;
        // The mission money is paid only on the level's first win, tracked by a per-level key.
        if (PlayerPrefs.GetInt("Level" + Main.Sington().nowLevel + "haswin", 0) == 0)
        {
            PlayerPrefs.SetInt("Level" + Main.Sington().nowLevel + "haswin", 1);
            rewardvalue += GameRunCtrl.GetSingle().mission.money;
        }
        
        // The star is shown whenever the target is met, but coins come only when its key was still
        // 0; a first run meeting all three targets earns 3 × 15000 = 45000.
        if ((int)GameRunCtrl.GetSingle().gametime <= GameRunCtrl.GetSingle().mission.bestTime)
        {
            if (PlayerPrefs.GetInt("Level" + Main.Sington().nowLevel + "Star" + 1, 0) == 0)
            {
                starsRewardValue += starRward;
                newStarsGrade += 1;
            }
			PlayerPrefs.SetInt("Level"+Main.Sington().nowLevel+"Star"+1,1);
			iss[0]=1;
        }
        if (GameRunCtrl.GetSingle().hircarTims <= GameRunCtrl.GetSingle().mission.bestAccidant)
        {
            if (PlayerPrefs.GetInt("Level" + Main.Sington().nowLevel + "Star" + 2, 0) == 0)
            {
                starsRewardValue += starRward;
                newStarsGrade += 1;
            }
			PlayerPrefs.SetInt("Level"+Main.Sington().nowLevel+"Star"+2,1);
			iss[1]=1;
        }
        if (GameRunCtrl.GetSingle().policeCar.GetHurt() <= GameRunCtrl.GetSingle().mission.bestHp)
        {
            if (PlayerPrefs.GetInt("Level" + Main.Sington().nowLevel + "Star" + 3, 0) == 0)
            {
                starsRewardValue += starRward;
                newStarsGrade += 1;
            }
			PlayerPrefs.SetInt("Level"+Main.Sington().nowLevel+"Star"+3,1);
			iss[2]=1;
        }

        // A panel with x scale 0 stays invisible until Hit tweens it open; with no reward it
        // collapses fully.
        if (rewardvalue>0)
        {
            rewardtxt.transform.parent.localScale = new Vector3(0, 1, 1);
            rewardtxt.Text = "+" + rewardvalue;
                
            Main.Sington().ChangeCoin(rewardvalue);
            UITweenCtrl.SingTon().Hide("WinPosition1");
        }
        else
        {
            rewardtxt.transform.parent.localScale = Vector3.zero;
            UITweenCtrl.SingTon().Show("WinPosition1");
        }
        if (starsRewardValue>0)
        {
            starBonusParent.localScale = new Vector3(0, 1, 1);
            starGradeCounttxt.Text = "x" + newStarsGrade;
            starGradeRatiotxt.Text = "x" + starRward;
            starGradeTotalBonustxt.Text = "+" + starsRewardValue;
            Main.Sington().ChangeCoin((int)starsRewardValue);
            UITweenCtrl.SingTon().Hide("WinPosition2");
        }
        else
        {
            starBonusParent.localScale =Vector3.zero;
            UITweenCtrl.SingTon().Show("WinPosition2");
        }
        // Shown total is the star bonus plus the first-win money.
        totalBouns.Text = string.Empty + (starsRewardValue + rewardvalue);
         
          
   
		// Lines start blank so each Text tween types in from nothing; lines whose star was missed
		// are coloured red.
		levelinfotxt[0].Text=" ";
		levelinfotxt[1].Text=" ";
		levelinfotxt[2].Text=" ";
		if(iss[0]==0)
		{
			levelinfotxt[0].FontColorTop=Color.red;
			levelinfotxt[0].FontColorBottom =Color.red;
		}
		if(iss[1]==0)
		{
			levelinfotxt[1].FontColorTop=Color.red;
			levelinfotxt[1].FontColorBottom =Color.red;
		}
		if(iss[2]==0)
		{
			levelinfotxt[2].FontColorTop=Color.red;
			levelinfotxt[2].FontColorBottom =Color.red;
		}

        Main.Sington().Play2DSound("wintext", 1, 1, 0, 0);
		// Example line: a 42-second run with a best time of 60 reads as the prefix followed by
		// "42s/60s".
		info=levelinfoHead[0]+((int)GameRunCtrl.GetSingle().gametime)+"s/"+GameRunCtrl.GetSingle().mission.bestTime+"s";
		
        HOTween.To(levelinfotxt[0],0.5f, new TweenParms().Prop("Text", info).Ease(EaseType.Linear));      
		Invoke("info1",0.8f);
		
	}
	void info1()
	{
		
		

        Main.Sington().Play2DSound("wintext", 1, 1, 0, 0);
		info=levelinfoHead[1]+GameRunCtrl.GetSingle().hircarTims+"/"+GameRunCtrl.GetSingle().mission.bestAccidant;
		
	

          HOTween.To(levelinfotxt[1],0.5f, new TweenParms().Prop("Text", info).Ease(EaseType.Linear));      
		           
		// Each earned star plays the next numbered sound, turns white and pulses its scale.
		if(iss[0]==1)
		{
            // starSoundNumber picks the sound for each successive lit star, so the sounds step up
            // with the count.
            Main.Sington().Play2DSound("start" + starSoundNumber, 1, 1, 0, 0);
			starSoundNumber++;
			stars[0].color=Color.white;
			HOTween.To(stars[0],0.1f, new TweenParms().Prop("scale", Vector3.one).Loops(2,LoopType.YoyoInverse));
		}
		Invoke("info2",0.8f);
		
		
	}
	void info2()
	{




        Main.Sington().Play2DSound("wintext", 1, 1, 0, 0);
		// Damage values are printed with two decimals.
		info=levelinfoHead[2]+GameRunCtrl.GetSingle().policeCar.GetHurt().ToString("0.00")+"/"+GameRunCtrl.GetSingle().mission.bestHp.ToString("0.00");
		
		
        HOTween.To(levelinfotxt[2],0.5f, new TweenParms().Prop("Text", info).Ease(EaseType.Linear));      
		if(iss[1]==1)
		{
            Main.Sington().Play2DSound("start" + starSoundNumber, 1, 1, 0, 0);
			starSoundNumber++;
			
			
			stars[1].color=Color.white;
           
            HOTween.To(stars[1], 0.1f, new TweenParms().Prop("scale", Vector3.one).Loops(2, LoopType.YoyoInverse));
		}
		
		Invoke("info3",0.8f);
		
		
	}
	
	void info3()
	{
		
		
		
		if(iss[2]==1)
		{
            Main.Sington().Play2DSound("start" + starSoundNumber, 1, 1, 0, 0);
           
            HOTween.To(stars[2], 0.1f, new TweenParms().Prop("scale", Vector3.one).Loops(2, LoopType.YoyoInverse));
			stars[2].color=Color.white;
		}	
		
		Invoke("Hit",1f);
		
	}
	
	/// <summary>
	/// Stamps the hit mark from eight times its size down to normal in 0.1 s, then opens each
	/// reward panel that has a non-zero value.
	/// </summary>
	void Hit()
	{
		
		hit.localScale=new Vector3(8f,8f,8f);		
		HOTween.To(hit,0.1f, new TweenParms().Prop("localScale", Vector3.one));
        if (rewardvalue > 0)
        {
            rewardtxt.transform.parent.localScale = new Vector3(0, 0, 1);
            HOTween.To(rewardtxt.transform.parent, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
        }
        if (starsRewardValue > 0)
        {
            starBonusParent.localScale = new Vector3(0, 0, 1);
            HOTween.To(starBonusParent, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
        }
		
	}
}
