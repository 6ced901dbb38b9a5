/*
 * Moves a flying target across a background sprite: set-up puts it at the sprite's right edge, and
 * in each frame of the playing state it moves left until it reaches the left edge, where it ends
 * the game on the main camera and removes itself.
 */
using UnityEngine;
public class RatByBoss_Target : RatBy_Target
{
    void Start()
    {
        SetStart();
    }
    void Update()
    {
        SetUpdate();
    }
    protected override string GetModuleName()
    {
        string aResult = GAMEITEM_RATBYBOSS;
        return aResult;
    }
    protected override string GetGameStatus()
    {
        string aResult = string.Empty;
        return aResult;
    }
    protected override void SetItems()
    {
        base.SetItems();
        SetGameObjects();
        if (MyBackground != null)
        {

            Vector3 v3 = Vector3.zero;
            GameObject aGo = MyBackground;
            v3 = aGo.transform.position;
            // Adding half the sprite's world width to its centre gives the right edge; z is one
            // unit less than the background's so the two never share a depth.
            v3.x += ((aGo.GetComponent<SpriteRenderer>().bounds.size.x) * 0.5f);
            v3.z = (aGo.transform.position.z - 1);
            this.gameObject.transform.position = v3;
        }
    }
    protected override void SetUpdate()
    {
        if (MyMainCamera == null) { return; }
        if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
        {
            Animator aAnimator = this.gameObject.GetComponent<Animator>();
            if (aAnimator != null)
            {
                aAnimator.SetTrigger("TriggerFly");
                if (Animator.StringToHash("Base Layer.ratby_bat_fly") == aAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash)
                {
                }
            }
            if (MyBackground != null)
            {

                Vector3 v3 = MyBackground.transform.position;
                // This is the background's left edge; reaching or passing it ends the game and
                // destroys the target after 0.1 s, and the return skips the move.
                v3.x += ((MyBackground.GetComponent<SpriteRenderer>().bounds.size.x) * -0.5f);
                if (this.gameObject.transform.position.x <= v3.x)
                {
                    MyMainCamera.GetComponent<RatByBoss_MainCamera>().SetGameEnded();
                    Destroy(this.gameObject, 0.1f);
                    return;
                }
                else
                {
                    const float cSpeed = 1f;

                    float step = Time.deltaTime * cSpeed;
                    v3 = this.gameObject.transform.position;
                    v3.x += (-0.1f);
                    // MoveTowards caps each move at step, so the target moves min(0.1,
                    // Time.deltaTime) units left per frame: about 0.017 at 60 fps, roughly one
                    // unit per second, and never more than 0.1 per frame.
                    this.gameObject.transform.position = Vector3.MoveTowards(
                        this.gameObject.transform.position, v3, step);
                }
            }
        }
    }
}
