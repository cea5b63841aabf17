/*
 * A tappable collectible is given a random value of 1 to 3 on start, and its strand and label are
 * scaled and tinted by that value. Taps are routed by global mode flags to a claw grab, an
 * injection or a plain pop that shows the value. Bomb and endgame handlers shrink, recolor or pull
 * the object in. Most removal paths call SpawnCreep2 on the parent's NucleusAura_v2, which is
 * cached in tempParent only after Start's one-frame yield. Size restores use originalSize, which
 * only PlayIdle records.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreepDNA : MonoBehaviour {

    private bool creepActive;
    private NucleusAura_v2 tempParent;
    private bool playSmall;
    public Renderer myRenderer;
    public Transform dnaStrand;
    public Transform myTextRoot;
    public TextMesh myText;
    public Color[] weedColor;
    public Material mat1;
    public Material mat2;
    private Vector3 originalSize;
    private int cost;

    //BUILT IN MONOBEHAVIOUR FUNCTIONS -----------------------------  
    public virtual IEnumerator Start() {
        //randomize DNA value a bit.
        cost = UnityEngine.Random.Range(1, 4);
        // The int overload of Random.Range excludes its upper bound, so cost is 1, 2 or 3. For
        // example, cost 3 scales the strand by 1.1 and the label by 1.3.
        switch (cost) {
            case 1:
                dnaStrand.localScale = dnaStrand.localScale * .7f;
                myText.transform.localScale = myText.transform.localScale * .7f;
                break;
            case 2:
                dnaStrand.localScale = dnaStrand.localScale  * 0.9f;
                myText.transform.localScale = myText.transform.localScale * 1;
                break;
            case 3:
                dnaStrand.localScale = dnaStrand.localScale * 1.1f;
                myText.transform.localScale = myText.transform.localScale * 1.3f;
                break;
        }
        // weedColor is indexed by cost, so it needs at least four entries, and the renderer needs
        // a second material slot.
        myRenderer.materials[1].color = weedColor[cost];
        // Cost 2 always shows a yellow label and ignores weedColor[2].
        if (cost == 2) myText.color = Color.yellow; else myText.color = weedColor[cost];
        yield return null;
        // tempParent stays null until one frame after Start begins, and it depends on this object
        // having a parent.
        tempParent = transform.parent.GetComponent<NucleusAura_v2>();
        if (Globals.gameActive) Globals.sfx.PlaySound(4);
    }

    public virtual void OnMouseUp() {
        // Taps are ignored while the game is inactive, paused, rotating, or a bullet is moving.
        if (Globals.gameActive&& !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving) {
            // Laser mode takes priority over injection mode, and only when neither is set does the
            // tap pop the object and notify the master script.
            if (MASTERSCRIPT.laserActive) StartCoroutine(Claw());
            else if (MASTERSCRIPT.injectionActive) StartCoroutine(Injected(0));
            else {
                StartCoroutine(PopStar());
                Globals.mS.TappedWeed();
            }
        }
    }

    public virtual IEnumerator Claw() {
        // creepActive makes this a one-shot, and it also blocks a later PopStar.
        if (!creepActive) {
            myRenderer.material = mat2;
            transform.localScale = transform.localScale + new Vector3(.05f, .05f, .05f);
            creepActive = true;
            Globals.fX.Grapple(gameObject);
            MASTERSCRIPT.deathCreep = transform.position;
            MASTERSCRIPT.generalKills++;
            MASTERSCRIPT.killType = -5;
            yield return new WaitForSeconds(.35f);
            // After the grab delay the y scale is forced back to 1. Claw itself never destroys the
            // object.
            transform.localScale = new Vector3 ( transform.localScale.x , 1, transform.localScale.z);
            tempParent.SpawnCreep2();
        }
    }

    public virtual IEnumerator PopStar() {
        if (!creepActive) {
            creepActive = true;
            // The strand is collapsed at once, so only the popping label and the particles remain
            // visible.
            dnaStrand.localScale = new Vector3(.001f, .001f, .001f);
            MASTERSCRIPT.deathCreep = transform.position;
            MASTERSCRIPT.generalKills++;
            MASTERSCRIPT.killType = 0;
            // The label shows the value, for example "+2".
            myText.text = "+" + cost;
            // The label is turned to match the camera so the text reads face-on.
            myTextRoot.rotation = Camera.mainCamera.transform.rotation;
            this.animation.Play("TextPop");
            FxCommander.softStar[0].startColor = Color.yellow;
            FxCommander.softStarBaby[0].startColor = Color.yellow;
            FxCommander.softStar[0].transform.position = transform.position;
            FxCommander.softStar[0].transform.rotation = transform.rotation;
            FxCommander.softStar[0].transform.Translate(0, .4f, 0);
            FxCommander.softStar[0].Play();
            yield return new WaitForSeconds(.7f);
            // The scale drops by 0.01 on every axis each frame. From an x scale of 0.5 this takes
            // about 50 frames before the loop ends.
            while (transform.localScale.x > 0) {
                transform.Rotate(0, 5, 0);
                transform.localScale = transform.localScale - new Vector3(.01f, .01f, .01f);
                yield return null;
            }
            // A replacement is requested before this object is destroyed one frame later.
            tempParent.SpawnCreep2();
            yield return null;
            Destroy(gameObject);
        }
    }

    public virtual void Die() {
        // The renderer hides at once, while the object lingers for 0.2 seconds.
        tempParent.SpawnCreep2();
        myRenderer.enabled = false;
        Destroy(gameObject, .2f);
    }

    public virtual IEnumerator Incorrect() {
        myRenderer.material = Globals.mS.bombMat;
        // The collider is disabled first so the object can't be tapped again. The replacement is
        // requested before the shrink, unlike in PopStar.
        collider.enabled = false;
        yield return new WaitForSeconds(.3f);
        tempParent.SpawnCreep2();
        while (transform.localScale.x > 0) {
            transform.Rotate(0, 5, 0);
            transform.localScale = transform.localScale - new Vector3(.01f, .01f, .01f);
            yield return null;
        }
        yield return null;
        Destroy(gameObject);
    }

    //BOMB STUFF -------------------------
    public virtual void PlayIdle() {
        // If PlayIdle never runs, originalSize stays Vector3.zero and every later restore shrinks
        // the object to nothing.
        originalSize = transform.localScale;
    }

    public virtual void GetBombed() {
        myRenderer.material = Globals.mS.bombMat;
        collider.enabled = false;
        // The halved object is tracked in bombedStuff alongside other bombed objects.
        transform.localScale = transform.localScale / 2;
        MASTERSCRIPT.bombedStuff.Add(gameObject);
    }

    public virtual IEnumerator BombRecover() {
        var currentScale = transform.localScale;
        float daTime = 0;
        // daTime advances at 3 per second, so the recovery takes about a third of a second. The
        // last lerp runs with daTime just under 1, which leaves the scale slightly short of
        // originalSize.
        while (daTime < 1) {
            transform.localScale = Vector3.Lerp(currentScale, originalSize, daTime);
            transform.Rotate(0, 1, 0);
            daTime += Time.deltaTime * 3;
            yield return null;
        }
        collider.enabled = true;
        myRenderer.material = mat1;
    }

    public virtual void GetFuried() {
    }

    /// <summary>
    /// This undoes PinkHighLight and also clears creepActive, so taps can claw or pop the object
    /// again.
    /// </summary>
    public virtual void DeHighLight() {
        collider.enabled = true;
        creepActive = false;
        transform.localScale = originalSize;
        myRenderer.material = mat1;
    }

    //ENDGAME HIGHLIGHT -------------------
    public virtual void PinkHighLight() {
        transform.localScale = originalSize + new Vector3(.02f, .02f, .02f);
        myRenderer.material = mat2;
        collider.enabled = false;
        creepActive = true;
    }

    public virtual IEnumerator GetPinkBombed(Transform pinkMaster) {
        float speed = 0;
        float distance = Vector3.Distance(transform.position, pinkMaster.position);
        float dist = MASTERSCRIPT.pinkProxy;
        // Speed starts at 0 and grows by 0.3 each frame, so the pull accelerates. The scale
        // shrinks 3% per frame until x reaches 0.1, and Die runs once the object is within
        // pinkProxy.
        while (distance > dist) {
            if (transform.localScale.x > .1f) transform.localScale = transform.localScale * .97f;
            transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
            distance = Vector3.Distance(transform.position, pinkMaster.position);
            speed = speed + .3f;
            yield return null;
        }
        Die();
    }

    public virtual IEnumerator GetShot() {
        // redLaserShoot runs while killType is 0, and afterwards killType is left at -5.
        MASTERSCRIPT.killType = 0;
        Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
        MASTERSCRIPT.killType = -5;
        yield return null;
        // Incorrect runs as its own coroutine, and the sound, ring and shake fire in the same
        // frame.
        StartCoroutine(Incorrect());
        Globals.sfx.PlaySound(29);
        Globals.fX.SplashRing(transform);
        Globals.mS.CameraShake();
    }

    public virtual IEnumerator Injected(int slot) {
        // Nothing happens when InjectionShoot returns false.
        if (Globals.mS.InjectionShoot()) {
            collider.enabled = false;
            Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
            yield return new WaitForSeconds(.1f);
            Globals.mS.CameraShake();
            myRenderer.enabled = false;
            // slot indexes both softStar and softStarBaby; taps pass 0.
            FxCommander.softStar[slot].startColor = Color.green;
            FxCommander.softStarBaby[slot].startColor = Color.green;
            FxCommander.softStar[slot].transform.position = transform.position;
            FxCommander.softStar[slot].transform.rotation = transform.rotation;
            FxCommander.softStar[slot].transform.Translate(new Vector3(0, .4f, 0));
            FxCommander.softStar[slot].Play();
            // The tenseiVirus copy takes this object's pose and is parented under the nucleus, and
            // the original is removed one second later.
            GameObject newCreepy = (GameObject)Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
            newCreepy.transform.parent = tempParent.transform;
            Destroy(gameObject, 1);
        }
    }

}
