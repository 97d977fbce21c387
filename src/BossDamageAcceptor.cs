/*
 * Boss health tied to GameManager's shared boss bar: Start shows and fills it, each hit toggles
 * ImpactObject and advances it, and death pays MaxScore unscaled and hides it.
 */
using UnityEngine;

public class BossDamageAcceptor : DamageAcceptor
{
    public GameObject ImpactObject;
    public void Start()
	{
		Singleton<GameManager>.instance.BossHPBarGlobal.transform.parent.gameObject.SetActive(true);
        Singleton<GameManager>.instance.BossHPBarGlobal.Initialize(this.HitPoints);
	}

	public override void Damage(int dmg)
    {
        // A dead boss pays and fills the bar once; later hits in the same frame are ignored.
        if (this.HitPoints <= 0) return;
        this.ImpactObject.SetActive(!this.ImpactObject.activeSelf);
		base.Damage(dmg);
		Singleton<GameManager>.instance.BossHPBarGlobal.Progress(dmg);
        if (this.HitPoints <= 0)
		{
			Singleton<GameManager>.instance.AddScore(Mathf.RoundToInt(MaxScore));
			Singleton<GameManager>.instance.BossHPBarGlobal.transform.parent.gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// Left empty so HitPoints is not reset to the saved value on enable.
    /// </summary>
    public override void OnEnable()
    {
	}
    /// <summary>
    /// Left empty so the base loudness-scaled score is skipped; Damage pays the full score instead.
    /// </summary>
    public override void AddScore()
    {
    }
}
