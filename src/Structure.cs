/*
 * The base for every breakable map object. Awake turns the position into grid cells x and y,
 * builds the id used as the key in LevelController's structure map and in network messages, and
 * sets sprite sorting by row. Hits lower energy until it reaches zero, and Die then runs once,
 * guarded by dead, to show effects, tell other clients, drop any carried item, unregister the
 * structure and free its pathfinding cell. Subclasses override Start, Die, TakeHitAttacker and
 * SetupLayer to change these steps.
 */
using UnityEngine;

public class Structure : MonoBehaviour 
{
	public float energy;
	public bool invincible;
    public StructureType type;
    public BaseSpawnable spawnItem;

    public GameObject fxParticle;
    public AudioClip sfxClip;

	protected bool dead;
    public int id;

    protected int x;
    protected int y;

    public SpriteRenderer spriteStruc;
    public SpriteRenderer spriteShadow;

	void Awake ()
	{
		x = Mathf.RoundToInt(transform.position.x);
		y = Mathf.RoundToInt(transform.position.y);
		// Rows are stored as positive numbers, so y -12 becomes 12.
		y = Mathf.Abs(y);

		if (BattleManager.Instance && BattleManager.Instance.battleMode == RaceMode.Campaign)
		{
			// Only campaign battles mark the cell as a wall for pathfinding.
			PathController.Instance.AddWall(x, y);
		}

        int xyFormat = y * 100;
		// Packs the cell into one number: x 7 and y 12 give 1207, and cells stay distinct while x
		// is within 0 to 99.
		id = x + xyFormat;

		SetupLayer();
	}

	public virtual void Start()
	{
		
	}
		
	public virtual void TakeHit(int power)
	{
        TakeHitAttacker(power, null);
	}

    public virtual void TakeHitAttacker(int power, TankControl attacker)
    {
        if (invincible)
            return;
        
        energy -= power;
        if (energy <= 0)
        {
            Die();
        }
    }

	public virtual void Die()
	{
		// The dead flag stops a second death when several hits arrive before the object is gone.
		if (dead)
			return;

		dead = true;
		HandleFeedback();

		SyncDie();
		HandleItem();

		if (LevelController.Instance.dictStructures.ContainsKey(id))
		{
			LevelController.Instance.dictStructures.Remove(id);
		}

		PathController.Instance.RemoveWall(x, y);

		GameObject.Destroy(gameObject);
	}

	protected virtual void SyncDie()
	{
		if (!PhotonNetwork.inRoom)
			return;
		LevelController.Instance.photonView.RPC("DestroyStructure", PhotonTargets.Others, (short)id);
	}

	public virtual void HandleItem()
	{
		if (spawnItem == null)
			return;
        
        if (spawnItem as PWItem != null)
        {
            PWItem pwi = spawnItem as PWItem;
            pwi = Instantiate(pwi, transform.position, Quaternion.identity) as PWItem;
            pwi.transform.parent = LevelController.Instance.ctr;
            pwi.id = id;

            // The item is registered under the structure's own id and announced to all players,
            // while a hostage is only spawned locally.
            LevelController.Instance.dictItems.Add(id, pwi);
            BattleManager.Instance.EvtSender.BroadCastItem(transform.position, (short)pwi.type, (short)id);
            SoundManager.Instance.PlaySound(SoundManager.SoundEvents.PowerupAppear, 0);
        }
        else if  (spawnItem as SoldierHostage != null)
        {
            SoldierHostage sh = spawnItem as SoldierHostage;
            sh = Instantiate(sh, transform.position, Quaternion.identity) as SoldierHostage;
            sh.transform.parent = LevelController.Instance.ctr;
        }
	}

	protected virtual void HandleFeedback()
	{
		if (fxParticle)
		{
			GameObject go = CFX_SpawnSystem.GetNextObject(fxParticle, true);
			go.transform.position = transform.position;
		}

		if (sfxClip)
		{
			SoundManager.Instance.PlaySound(sfxClip, 0.7f);
		}
	}

    public virtual void SetupLayer()
    {
        if (spriteStruc == null)
        {
            spriteStruc = GetComponent<SpriteRenderer>();
        }

        if (spriteShadow == null)
        {
            Transform shad = transform.Find("Shadow");
            if (shad)
            {
                spriteShadow = shad.GetComponent<SpriteRenderer>();
            }
        }
        y = Mathf.RoundToInt(transform.position.y);
        y = Mathf.Abs(y);
        // The sorting order is twice the row, so the shadow fits one step below: row 5 gives
        // sprite 10 and shadow 9, and lower rows draw over higher ones.
        int bordx = y * 2;

        if (spriteStruc)
        {
            spriteStruc.sortingOrder = bordx;
        }

        if (spriteShadow)
        {
            spriteShadow.sortingOrder = bordx - 1;
        }
        else
            Debug.LogWarning("NO shadow in "+name);
    }

	public bool Dead
	{
		get{ return dead; }
	}
}
