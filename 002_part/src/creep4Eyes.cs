/*
 * A Unity MonoBehaviour for an enemy cell that grows up to three extra heads as it is tapped and
 * takes part in a "pink" combo kept in static MASTERSCRIPT fields. Start waits a frame, hides
 * heads 1–3, finds its NucleusAura_v2 parent and plays the growth animation. TouchTap sends a tap
 * to the laser claw, an injection or HighLight, and HighLight joins the creep to pinkGroup and
 * calls GrowHeads once per tap. The third head forces the combo to 4, marks this creep as the
 * original, starts its loop effects and pulls nearby creeps in through DynamicBomb, and a further
 * tap on it calls KillPink. Most kill paths ask the parent for a replacement through SpawnCreep2,
 * while a rainbow creep turns into another virus instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
// Basic colored white blood cell enemy with 4 eyes that grows extra heads in a combo
public class Creep4Eyes : MonoBehaviour {

    // list of head slices to morph
    public Transform[] myHead;

    // eyes that blinks
    public Transform blink1, blink2,

    // eyes that get rotated at random
    eye1, eye2;

    // original renderer
    public Renderer myRenderer,

    // loop affect that stores spinning loop and renderer for warp shader
    myLoop, myWarp;

    // parent to animate rings
    public Animation ringParent;

    // 2 mats for original and highlighted colors
    public Material mat1, mat2;

    // list of sizes to animate capsule collider
    public float[] colliderSize;

    // capsule collider that changes size
    public CapsuleCollider myCollider;

    // points for orbital lightning
    public Transform orbPt1, orbPt2, orbPt3, orbPt4;

    // master bool to tell if I am the master that splashes pinks
    private bool iamOriginal,

    // if healing from bomb
    reviving;

    // set id for this virus
    private int virusType = 7;

    // head list counter to animate items
    private int headCount;

    // spin body
    private bool rotate;

    // if this creep is highlighting
    private bool creepActive;

    // store the habitat i live in
    NucleusAura_v2 tempParent;

    // 3 different growth body sizes
    Vector3 originalSize = new Vector3(.19f, .19f, .19f),
    bigSize, headSize = new Vector3(1.2f, 1.2f, 1.2f);

    // am i being removed because of a pink defeat
    bool pinkKill,

    // a rainbow, special pink type for event fever
    rainbow;

    /// <summary>
    /// Coroutine start: it waits one frame before doing anything. bigSize is set here to 0.19 +
    /// 0.04 = 0.23 per axis, so it stays zero until this has run.
    /// </summary>
    public virtual IEnumerator Start() {
        yield return null;
        headCount = 0;
        // Head 0 is left untouched, and heads 1–3 are the growable ones, so myHead needs at least
        // four entries.
        for (int h = 1; h < 4; h++) myHead[h].localScale = new Vector3(.01f, .01f, .01f);
        reviving = rotate = iamOriginal = false;
        // The parent must carry NucleusAura_v2, because later kill paths call SpawnCreep2 and
        // parent effects or replacements to it.
        tempParent = transform.parent.GetComponent<NucleusAura_v2>();
        animation.Play("Growth2");
        if (Globals.gameActive) Globals.sfx.PlaySound(4);
        bigSize = originalSize + new Vector3(.04f, .04f, .04f);
    }

    public virtual void PlayIdle() {
        // Resets any combo or bomb scaling before the idle animation starts.
        transform.localScale = originalSize;
        animation.Play("Idle");
    }

    // handle touch to start grow
    public virtual
        void TouchTap() {
        // Taps are ignored while the game is inactive, the ball rotates, the game is paused or a
        // bullet is moving. Laser mode takes priority over injection mode, and a plain highlight
        // comes last.
        if (Globals.gameActive && !MASTERSCRIPT.ballRotating && !MASTERSCRIPT.PausedGame && !MASTERSCRIPT.bulletMoving) {
            if (MASTERSCRIPT.laserActive) StartCoroutine(Globals.mS.SummonClaw(gameObject.tag));
            else if (MASTERSCRIPT.injectionActive) StartCoroutine(Injected(0));
            else StartCoroutine(HighLight());
        }
    }

    // start highlight processes
    public virtual
        IEnumerator HighLight() {
        // A tap on the creep that finished the combo (pinkCombo at 4 and iamOriginal) sets off the
        // kill instead of growing another head.
        if (MASTERSCRIPT.pinkCombo == 4 && iamOriginal) {
            Globals.mS.KillPink(transform);
            AuraFX();
        } else {
            // creepActive keeps the creep from joining pinkGroup twice in one highlight, but
            // GrowHeads below still runs on every tap.
            if (!creepActive) {
                creepActive = true;
                Globals.mS.ComboPink();
                yield return null;
                MASTERSCRIPT.pinkGroup.Add(gameObject);
                // Records the position and virusType 7 as the data for the pending kill.
                MASTERSCRIPT.deathCreep = transform.position;
                MASTERSCRIPT.killType = virusType;
                myRenderer.material = mat2;
                StartCoroutine(GrowSelect());
            }
            StartCoroutine(GrowHeads());
        }
    }

    // grow body
    public virtual
        IEnumerator GrowSelect() {
        // t rises by deltaTime × 16, so the swell lasts about a sixteenth of a second, and
        // SmoothStep eases both ends. At t = 0.5 the scale is halfway, 0.21.
        float t = 0;
        while (t < 1) {
            transform.localScale = Vector3.Lerp(originalSize, bigSize, Mathf.SmoothStep(0, 1, t));
            t += Time.deltaTime * 16;
            yield return null;
        }
    }

    // shrink heads
    public virtual
        IEnumerator ShrinkHeads() {
        // Shrinks heads from the highest one down to head 1, each over about a seventh of a
        // second. The collider then returns to its zero-head shape.
        while (headCount > 0) {
            float temp = 0, y = .01f;
            while (temp < 1) {
                myHead[headCount].localScale = Vector3.Lerp(Vector3.one, new Vector3(y, y, y), temp);
                y -= .01f;
                temp += Time.deltaTime * 7;
                yield return null;
            }
            // Snaps the head to its hidden size, because the lerp loop ends before reaching temp =
            // 1.
            myHead[headCount].localScale = new Vector3(.01f, .01f, .01f);
            headCount--;
        }
        headCount = 0;
        Vector3 center = myCollider.center;
        // colliderSize is laid out as centre heights at indices 0–3 and heights at 4–7 for 0–3
        // heads, so it needs eight entries.
        center.y = colliderSize[headCount];
        myCollider.center = center;
        myCollider.height = colliderSize[headCount + 4];
    }

    // grow heads stepper
    public virtual
        IEnumerator GrowHeads() {
        // headCount caps at three, so later taps on a full creep do nothing in this method.
        if (headCount < 3) {
            float yo = .01f, timey = 0;
            int head = ++headCount;
            // Each new head adds one to the shared pinkCombo. Taps one, two and three leave
            // headCount at 1, 2 and 3, and the third enters the branch below.
            MASTERSCRIPT.pinkCombo++;
            Globals.mS.CheckerCounter("pink");
            Globals.sfx.PlaySound(43);
            if (headCount >= 3) {
                MASTERSCRIPT.pinkCombo = 4;
                Globals.mS.CheckerCounter("pink");
                Globals.fX.SplashRing(transform);
                switch (MASTERSCRIPT.pinkCombo) {
                    case 1:
                        Globals.sfx.PlaySound(39);
                        break;
                    case 2:
                        Globals.sfx.PlaySound(40);
                        break;
                    case 3:
                        Globals.sfx.PlaySound(41);
                        break;
                    case 4:
                        Globals.sfx.PlaySound(42);
                        break;
                }
                // From here on this creep counts as the original, which changes how HighLight, Die
                // and PinkHighLight treat it.
                iamOriginal = myLoop.enabled = myWarp.enabled = true;
                ringParent.Play();
                StartCoroutine(SpinLoop());
                DynamicBomb();
            }
            // The growth runs at 10x speed, so each head takes about a tenth of a second; the
            // collider is resized only after it finishes. Each tap grows its own head, even when
            // a quicker tap starts the next one meanwhile.
            while (timey < 1) {
                myHead[head].localScale = Vector3.Lerp(new Vector3(yo, yo, yo), headSize, timey);
                timey += Time.deltaTime * 10;
                yield return null;
            }
            myHead[head].localScale = headSize;
            Vector3 center = myCollider.center;
            center.y = colliderSize[head];
            myCollider.center = center;
            myCollider.height = colliderSize[head + 4];
        }
    }

    // cause dynamic aura
    public virtual
        void DynamicBomb() {
        // Takes every collider within 1.1 units, except Nucleus and Weed tags and this creep, and
        // sends each one PinkHighLight by name. With the default SendMessage options, Unity logs
        // an error if no component on the hit object has that method.
        Collider[] hit = Physics.OverlapSphere(transform.position, 1.1f);
        for (int i = 0; i < hit.Length; i++) {
            if (hit[i].tag != "Nucleus" && hit[i].tag != "Weed" && hit[i].gameObject != gameObject) {
                hit[i].SendMessage("PinkHighLight");
                MASTERSCRIPT.pinkGroup.Add(hit[i].gameObject);
            }
        }
    }

    // disable highlight
    public virtual
        void DeHighLight() {
        // Undoes the highlight and turns the collider back on after PinkHighLight disabled it.
        // Clearing rotate ends SpinLoop and, after their current wait, the blink and eye loops.
        transform.localScale = originalSize;
        myRenderer.material = mat1;
        collider.enabled = true;
        creepActive = rotate = iamOriginal = myLoop.enabled = myWarp.enabled = false;
        StartCoroutine(ShrinkHeads());
    }

    // spin my loop
    public virtual
        IEnumerator SpinLoop() {
        // rotate must be true before the helper coroutines start, because each helper loops only
        // while it holds. The loop turns 1 degree per frame, so its speed depends on frame rate.
        rotate = true;
        StartCoroutine(Blink1());
        StartCoroutine(Blink2());
        StartCoroutine(EyeWander1());
        StartCoroutine(EyeWander2());
        while (rotate) {
            myLoop.transform.Rotate(0, 1, 0);
            yield return null;
        }
    }

    // when 4 is hit
    public virtual
        void AuraFX() {
        rotate = false;
        // Needs an Animator on the warp renderer's object, which gets the "Activate" trigger.
        myWarp.GetComponent<Animator>().SetTrigger("Activate");
    }

    // on correct hit
    public virtual
        void Die() {
        // A rainbow creep turns into the orb and skips the rest. Otherwise the collider goes off
        // at once so no more taps land, the original stays 4 s and other creeps stay 0.2 s.
        if (rainbow) SpawnRainbow();
        else {
            collider.enabled = false;
            tempParent.SpawnCreep2();
            myRenderer.enabled = false;
            if (iamOriginal) {
                rotate = myLoop.enabled = myWarp.enabled = false;
                Globals.fX.SplashRing(transform);
                Destroy(gameObject, 4);
            } else Destroy(gameObject, .2f);
        }
    }

    // on wrong hit
    public virtual
        void Incorrect() {
        if (rainbow) SpawnRainbow();
        else {
            // Destroy is called with no delay, unlike Die.
            Globals.fX.SplashRing(transform);
            Globals.fX.DarkHit(transform);
            tempParent.SpawnCreep2();
            Destroy(gameObject);
        }
    }

    // on wrong special hit delay
    public virtual
        IEnumerator PersonalIncorrect() {
        // Shows the bomb material and blocks taps for 0.35 s before the wrong-hit removal runs.
        myRenderer.material = Globals.mS.bombMat;
        collider.enabled = false;
        yield return new WaitForSeconds(.35f);
        if (rainbow) SpawnRainbow();
        else {
            Globals.fX.DarkHit(transform);
            tempParent.SpawnCreep2();
            Destroy(gameObject);
        }
    }

    // eyes wander at random
    public virtual
        IEnumerator EyeWander1() {
        while (rotate) {
            // Waits 0.5–4 s, then points the eye up to 15° off on x and y. rotate is checked only
            // after the wait, so one last turn can happen after the spin stops.
            yield return new WaitForSeconds(Random.Range(.5f, 4));
            Quaternion rot = eye1.localRotation;
            rot.eulerAngles = new Vector3(Random.Range(-15f, 15), Random.Range(-15f, 15), 0);
            eye1.localRotation = rot;
        }
    }

    public virtual
        IEnumerator EyeWander2() {
        while (rotate) {
            yield return new WaitForSeconds(Random.Range(.5f, 4));
            Quaternion rot = eye2.localRotation;
            rot.eulerAngles = new Vector3(Random.Range(-15f, 15), Random.Range(-15f, 15), 0);
            eye2.localRotation = rot;
        }
    }

    // eyes blink at random
    public virtual
        IEnumerator Blink1() {
        while (rotate) {
            // The int overload of Random.Range excludes its maximum, so this waits 1 to 5 whole
            // seconds. The eye is then held at 0.68 scale for 0.2 s before going back to 0.1.
            yield return new WaitForSeconds(Random.Range(1, 6));
            blink1.localScale = new Vector3(.68f, .68f, .68f);
            yield return new WaitForSeconds(.2f);
            blink1.localScale = new Vector3(.1f, .1f, .1f);
        }
    }

    public virtual
        IEnumerator Blink2() {
        while (rotate) {
            yield return new WaitForSeconds(Random.Range(1, 6));
            blink2.localScale = new Vector3(.68f, .68f, .68f);
            yield return new WaitForSeconds(.2f);
            blink2.localScale = new Vector3(.1f, .1f, .1f);
        }
    }

    // when in a bomb aura
    public virtual
        void GetBombed() {
        // Halves the current scale and adds the creep to bombedStuff. BombRecover later reverses
        // this.
        myRenderer.material = Globals.mS.bombMat;
        collider.enabled = false;
        transform.localScale /= 2;
        MASTERSCRIPT.bombedStuff.Add(gameObject);
    }

    // when recovering from bomb aura
    public virtual
        IEnumerator BombRecover() {
        // Lerps from the halved scale back to originalSize over about a third of a second, turning
        // 1 degree per frame. Only after that are taps and the normal material restored.
        Vector3 currentScale = transform.localScale;
        float daTime = 0;
        while (daTime < 1) {
            transform.localScale = Vector3.Lerp(currentScale, originalSize, daTime);
            transform.Rotate(0, 1, 0);
            daTime += Time.deltaTime * 3;
            yield return null;
        }
        collider.enabled = true;
        myRenderer.material = mat1;
    }

    // in fury combo
    public virtual void GetFuried() {    }

    // if im in a pink combo
    public virtual
        IEnumerator PinkHighLight() {
        // Runs only on creeps pulled in by another creep's DynamicBomb. It disables tapping and
        // grows head 1 over about a third of a second. Forcing headCount to 1 means a later
        // ShrinkHeads removes only that head.
        if (!iamOriginal) {
            transform.localScale = originalSize + new Vector3(.02f, .02f, .02f);
            myLoop.enabled = true;
            ringParent.Play();
            collider.enabled = false;
            creepActive = true;
            headCount = 1;
            float timey = 0, yo = .01f;
            while (timey < 1) {
                myHead[headCount].localScale = Vector3.Lerp(new Vector3(yo, yo, yo), headSize, timey);
                timey += Time.deltaTime * 3;
                yield return null;
            }
        }
    }

    // when i bleed out into a pink combo
    public virtual
        IEnumerator GetPinkBombed(Transform pinkMaster) {
        // Only non-original creeps are pulled in. The rainbow flag is cleared so the Die call at
        // the end takes the normal path instead of SpawnRainbow.
        if (!iamOriginal) {
            pinkKill = true;
            if (rainbow) {
                rainbow = false;
                Globals.fX.RemoveRainbow();
                Globals.spawner.OrbCountMinus();
            }
            float speed = 0, distance = Vector3.Distance(transform.position, pinkMaster.position), dist = MASTERSCRIPT.pinkProxy;
            // Speed starts at 0 and gains 0.3 units per second each frame, so by the eleventh
            // frame it moves at 3 units per second. Scale shrinks 3% per frame while x is above
            // 0.1, until the creep is within MASTERSCRIPT.pinkProxy of the master.
            while (distance > dist) {
                if (transform.localScale.x > .1f) transform.localScale *= .97f;
                transform.position = Vector3.MoveTowards(transform.position, pinkMaster.position, speed * Time.deltaTime);
                distance = Vector3.Distance(transform.position, pinkMaster.position);
                speed += .3f;
                yield return null;
            }
            Die();
        }
    }

    // hit by red laser
    public virtual
        IEnumerator GetShot() {
        MASTERSCRIPT.killType = 0;
        Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
        yield return null;
        // Unity delays Destroy to the end of the frame, so the sound, splash and shake below still
        // read a valid transform.
        Incorrect();
        Globals.sfx.PlaySound(29);
        Globals.fX.SplashRing(transform);
        Globals.mS.CameraShake();
    }

    // hit by yellow laser
    public virtual
        IEnumerator Claw() {
        // creepActive lets the claw act once. After 0.35 s the creep is stretched to y = 1 and a
        // replacement is spawned, and the object itself is left in place by this method.
        if (!creepActive) {
            myRenderer.material = mat2;
            transform.localScale = transform.localScale + new Vector3(.05f, .05f, .05f);
            creepActive = true;
            Globals.fX.Grapple(gameObject);
            MASTERSCRIPT.generalKills++;
            yield return new WaitForSeconds(.35f);
            if (rainbow) {
                rainbow = false;
                Globals.fX.RemoveRainbow();
                Globals.spawner.OrbCountMinus();
            }
            Globals.fX.ClawParticle(transform);
            Vector3 scale = transform.localScale;
            scale.y = 1;
            transform.localScale = scale;
            tempParent.SpawnCreep2();
        }
    }

    // hit by injection
    public virtual
        IEnumerator Injected(int slot) {
        // Acts only when InjectionShoot returns true, and turns the collider off at once to block
        // more hits.
        if (Globals.mS.InjectionShoot()) {
            collider.enabled = false;
            Globals.fX.redLaserShoot(transform.position, transform.rotation, tempParent.transform);
            yield return new WaitForSeconds(.1f);
            Globals.mS.CameraShake();
            myRenderer.enabled = false;
            // slot picks the FxCommander effect slot; TouchTap always passes 0.
            FxCommander.softStar[slot].startColor = Color.green;
            FxCommander.softStarBaby[slot].startColor = Color.green;
            FxCommander.softStar[slot].transform.position = transform.position;
            FxCommander.softStar[slot].transform.rotation = transform.rotation;
            // Translate defaults to local space, so the effect is lifted 0.4 units along the
            // creep's own up axis.
            FxCommander.softStar[slot].transform.Translate(new Vector3(0, .4f, 0));
            FxCommander.softStar[slot].Play();
            Globals.fX.InjectionVortex(transform);
            if (rainbow) {
                Globals.fX.RemoveRainbow();
                Globals.spawner.OrbCountMinus();
            }
            // The injected creep is replaced by a tenseiVirus under the same parent, and this
            // object is removed a second later.
            GameObject newCreepy = (GameObject)Instantiate(MASTERSCRIPT.tenseiVirus, transform.position, transform.rotation);
            newCreepy.transform.parent = tempParent.transform;
            Destroy(gameObject, 1);
        }
    }

    // set to rainbow
    public virtual
        void RainbowMe() {
        rainbow = true;
        // Logs the rainbow state. RainbowAura then adds the visual effect.
        print(gameObject.name + " is a rainbow!!");
        Globals.fX.RainbowAura(transform);
    }

    // change to rainbow when killed in pink
    public virtual void SpawnRainbow() {
        // Spawns spawner virus 11 at this pose under the same parent, then removes this creep at
        // once.
        GameObject orb = (GameObject)Instantiate(Globals.spawner.GetVirus(11), transform.position, transform.rotation);
        orb.transform.parent = tempParent.transform;
        Destroy(gameObject);
    }

    public virtual IEnumerator Ending() {
        // Hides the creep and plays effect slot 0 at its pose, one unit higher in the effect's
        // local y, then deactivates the creep after a frame rather than destroying it.
        myRenderer.enabled = false;
        FxCommander.softStar[0].transform.position = transform.position;
        FxCommander.softStar[0].transform.rotation = transform.rotation;
        FxCommander.softStar[0].transform.localPosition = new Vector3(FxCommander.softStar[0].transform.localPosition.x,
            FxCommander.softStar[0].transform.localPosition.y + 1, FxCommander.softStar[0].transform.localPosition.z);
        FxCommander.softStar[0].Play();
        yield return null;
        gameObject.SetActive(false);
    }
}
