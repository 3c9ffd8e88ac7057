/*
 * Base for spawned items: Awake marks the item invincible and turns its Collider2D off, and Start
 * calls the overridable Spawn. FinishBorn turns the collider back on and passes ToggleInvencible
 * to WaitForSecondsAndDo with .5f.
 */
using UnityEngine;

public class BaseSpawnable : MonoBehaviour, ISpawnable
{
    public PWType type;

    protected bool invincible;

    [HideInInspector]
   public int id;
    protected Collider2D _collider;

    public BaseSpawnable() {}

    public virtual void Awake()
    {
        invincible = true;
        _collider = GetComponent<Collider2D>();
        _collider.enabled = false;
    }
    public virtual void Start()
    {
        Spawn();
    }

    public virtual void FinishBorn()
    {
        _collider.enabled = true;
        this.WaitForSecondsAndDo(.5f, ToggleInvencible);
    }

    protected void ToggleInvencible()
    {
        invincible = false;
    }
    public virtual void TakeHit(int power)
    {

    }

    public virtual void Spawn()
    {
      
    }
}
