/*
 * Walks a passenger off screen after Scene4Controller drops it on the right platform.
 * LandPassanger picks a direction and fires the joy trigger, PassangerStartWalk sets isLanded two
 * seconds later, and Update then moves it until x leaves −10..10 and destroys it.
 */
using UnityEngine;

public class Pas4Controller : MonoBehaviour {

    public bool isLanded = false;
    private float speed = 0;

    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (!isLanded)
            return;

        transform.position = new Vector2(transform.position.x + speed * Time.deltaTime, transform.position.y);

        if (transform.position.x < -10 || transform.position.x > 10)
            Destroy(gameObject);

    }

    public void LandPassanger(Vector2 landPos)
    {
        // Landing left of x = 0 flips the sprite and walks right at 2 units per second; elsewhere
        // it walks left.
        if (landPos.x < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            speed = 2;
        }
        else
        {
            speed = -2;
        }

        anim.SetTrigger("joy");
        Invoke("PassangerStartWalk", 2f);

    }

    private void PassangerStartWalk()
    {
        // The shared counter outlives this object; only the moment it becomes exactly 2 opens the
        // rating dialogue.
        GameVariables.pasanger_number++;
        if (GameVariables.pasanger_number == 2)
            RateMePlugin.RateMeModule.Instance.ShowDialogue(true, false);

        anim.SetBool("isWalking", true);
        isLanded = true;
    }


}
