using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using System;

/// <summary>
/// Runs a round: swipe input, ball launch, brick hits, combos, score-driven speed, lives and game
/// over.
/// </summary>
public class GameController : MonoBehaviour {

    public static GameController gc;

    private GameObject newBrick;

    [Header("Gameplay")]
    public GameObject ball;
    public GameObject glow, borderPulse;
    public Sprite fingerSprite;
    public Text scoreText, redirectsText;
    public int totalRedirects = 5, score;
    public float[] rotations;
    public float speed, speedIncrease, speedIncreaseAmount = 5;

    private Vector3 touchStart, touchEnd;
    private bool ballInScreen;

    //perks
    public static PerksHandler ph;
    [Header("Combos")]
    public int comboCounter = 0, comboTotal = 0, perksActivated;
    public GameObject comboPanel;
    public Text comboText;

    //gameover
    [Header("GameOver")]
    public bool gameStarted, gameOver;
    public static float tris;

    [Header("Perks")]
    public float perkBonus, perkPercent;
    public static float perkSpawnChance;

    public static int extraBalls;
    public int extraLives;
    public GameObject ballImagePrefab, livesPanel;
    public bool infiniteRedirects, usedLife;

    private GameOverHandler gameOverHandler;
    PerksHandler perksHandler;
    private NotificationDisplay notificationDisplay;
    Sound_Handler soundHandler;
    public AudioSource fxAudio;
    PlayerStats ps;

    //for bricks
    public EZObjectPools.EZObjectPool brickPool, piecesPool;

    bool firstInput;
    bool lowRedirectNotify;

    float directionX, directionY;

    GameObject brickPiece;

    private bool increaseBricksOne, increaseBricksTwo, increaseBricksThree;

    private float oldSpeed;
    public bool tempSpeedActive;

    GameObject extraLifeBall;

    /// <summary>
    /// gc is assigned first so bricks can reach this controller through the static.
    /// </summary>
    void Start() {
        gc = this;

        ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();

        notificationDisplay = GetComponent<NotificationDisplay>();
        //loads the amount of extra lives the player has
        CheckLifePurchases();
        gameStarted = false;
        gameOver = false;
        gameOverHandler = GetComponent<GameOverHandler>();
        perksHandler = GameObject.Find("PerksHandler").GetComponent<PerksHandler>();
        ph = perksHandler;
        soundHandler = GetComponent<Sound_Handler>();
        fxAudio = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
        // Copies the static spawn chance into an instance field.
        perkPercent = perkSpawnChance;

        CheckLives();
        CustomizeBall();

        // Allowed brick angles in degrees; SpawnBrick picks one at random.
        rotations = new float[] { 0, 45, -45, 90, -90, 135, -135 };

        //check if hardcore active
        if (CustomizeHandler.hardcore) {
            // Hardcore starts with one redirect instead of five.
            totalRedirects = 1;
            //update text
            UpdateText();
        }
    }

    //set up custom ball
    private void CustomizeBall() {
        ball.GetComponent<SpriteRenderer>().sprite = CustomizeHandler.ballImage;
        speed = CustomizeHandler.startingSpeed;
        speedIncrease = CustomizeHandler.speedIncrease;
    }

    //check data for extra lives
    private void CheckLifePurchases() {
        //load data for extra life purchase, which are the amount of additional lives the player has bought
        int extras = 0;
        if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls")) {
            extras = ES2.Load<int>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
        }
        extraLives = extras;
    }

    // Update is called once per frame
    void Update() {
        // Leaving the camera view counts as losing the ball; the check runs every frame while
        // gameStarted is true.
        ballInScreen = ball.GetComponent<Renderer>().isVisible;

        //if the ball is not visible, but the player still has sme lives left
        if (!ballInScreen && gameStarted) {
            //do not use extra life on game over
            extraLives--;

            //update lives panel
            CheckLives();

            // A life is spent before the check, so with 0 extra lives the count drops to -1 and
            // the game ends.
            if (extraLives < 0) {
                //reset their combo
                comboCounter = 0;
                HandleCombo();
                gameOverHandler.CallGameOver();
            } else {
                //else if they have extra lives, respawn
                RespawnBall();
            }
        }
        // Touches over UI or while paused do not start a swipe.
        if (Input.GetButtonDown("Fire1") && !EventSystem.current.IsPointerOverGameObject() && !LevelManager.gamePaused) {

            //player pressed mouse button, save position before swipe
            touchStart = Input.mousePosition;

            //reset combo
            comboCounter = 0;
            HandleCombo();
            // Marks that the press began in play, so a release without a valid press is ignored.
            firstInput = true;
        }

        //when player lets go of control
        if (Input.GetButtonUp("Fire1") && firstInput) {
            //save end position for swipe
            touchEnd = Input.mousePosition;
            GetDirection();
            firstInput = false;
        }

        HandleGlow(false);
        HandleBorderPulse();
    }


    //rotate ball to face redirect
    void RotateBall() {
        Vector2 vel = ball.GetComponent<Rigidbody2D>().velocity;
        float rot = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
        // Subtracts 90 degrees so the sprite's up axis, not its right axis, points along the
        // velocity.
        rot -= 90f;
        ball.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
    }

    /// <summary>
    /// Recentres and stops the ball; it only moves again on the next swipe, since velocity is zero.
    /// </summary>
    void RespawnBall() {
        //else if they have extra lives, respawn extra ball

        //start at the center
        //note how y value is not zero but minus, to make up for difference from top UIPanel
        ball.transform.position = new Vector2(0, -0.5f);

        //reset velocity
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);


        totalRedirects = 5;
        //if player is playing on hardcore
        if (CustomizeHandler.hardcore) {
            totalRedirects = 1;
        }
        else {
            totalRedirects = 5;
        }

        comboCounter = 0;

        usedLife = true;
        UpdateText();
        HandleCombo();
    }

    //use up a redirect
    void HandleRedirects() {

        if (!infiniteRedirects) {
            //decrease it by one
            //UI update

            totalRedirects--;
            redirectsText.GetComponent<Animator>().SetTrigger("ChangeDown");
        }
        HandleGlow(true);
    }

    //glow around screen edge and UI when low on redirects
    void HandleGlow(bool notify) {
        // One or fewer redirects shows the warning glow; the notification fires once until the
        // count recovers to 3.
        if (totalRedirects <= 1) {
            glow.SetActive(true);
            if (notify && !lowRedirectNotify) {
                lowRedirectNotify = true;
                notificationDisplay.DisplayNotification(fingerSprite, "Low Redirects", 3f,0);

                redirectsText.GetComponent<Text>().color = Color.red;
            }
        }
        else {
            glow.SetActive(false);
        }

        //if player has more than 3
        if (totalRedirects >= 3) {
            lowRedirectNotify = false;
            redirectsText.GetComponent<Text>().color = Color.white;
        }
    }

    void HandleBorderPulse() {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(ball.transform.position);

        //if position is close to screen edge
        if (screenPoint.x < 85 || screenPoint.y < 85 || screenPoint.x > (Screen.width - 85) || screenPoint.y > (Screen.height - 85)) {
            //if player does not have game over panel open
            if (!gameOver) {
                borderPulse.SetActive(true);
            }
            else { borderPulse.SetActive(false); }
        }
        else {
            //ball is in view, clear border
            borderPulse.SetActive(false);
        }
    }


    //end is mousePosition
    //targetPoint is ball we want to hit
    void GetDirection() {

        //minus position between 2 clicks
        float diffX = touchEnd.x - touchStart.x;
        float diffY = touchEnd.y - touchStart.y;

        // Normalises the swipe to a unit vector, e.g. a swipe of (30, 40) gives (0.6, 0.8).
        directionX = (diffX / Mathf.Sqrt(Mathf.Pow(diffX, 2) + Mathf.Pow(diffY, 2)));
        directionY = (diffY / Mathf.Sqrt(Mathf.Pow(diffX, 2) + Mathf.Pow(diffY, 2)));

        // A tap with no movement divides zero by zero and gives NaN, so it is ignored and spends
        // no redirect.
        if (!float.IsNaN(directionY) && !float.IsNaN(directionX) && totalRedirects > 0) {
            gameStarted = true;

            //check if player has any redirects left to shoot the ball
            HandleRedirects();

            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(directionX * speed, directionY * speed);
            RotateBall();
        }
        UpdateText();
    }

    public void DestroyBrick(Brick brick, bool rewardPoints) {

        //destroy brick immediately, play some particles on the brick
        //play sound

       if (piecesPool.TryGetNextObject(brick.transform.position, brick.transform.rotation, out brickPiece)) {
            foreach (Transform child in brickPiece.transform) {//update pieces colour to match brick
                child.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-360, 360));
                child.GetComponent<SpriteRenderer>().color = brick.GetComponent<SpriteRenderer>().color;
                Vector3 targetDirection = ball.transform.position - brick.transform.position;
                targetDirection.Normalize();
                child.GetComponent<Rigidbody2D>().AddForce(-targetDirection * speed);
            }
        }
        // Disabling the collider first stops repeat collisions calling this again before the brick
        // is deactivated.
        brick.GetComponent<PolygonCollider2D>().enabled = false;

        //bugfix
        RotateBall();

        if (rewardPoints) {
            //grant rewards (sound, points, animation)
            fxAudio.PlayOneShot(soundHandler.brickSound);

            //increase combo
            comboCounter++;

            //change colours
            GetComponent<Background_Handler>().ChangeTopColor(brick.GetComponent<SpriteRenderer>().color);

            // A combo counts from the second brick hit within one swipe, since each new press
            // resets the counter.
            if (comboCounter >= 2) {
                comboTotal++;
                HandleCombo();
            }

            // Hardcore never rises above one redirect; a hit only restores it from zero.
            if (CustomizeHandler.hardcore) {
                if (totalRedirects == 0) {
                    totalRedirects = 1;
                }
            }
            else {
                totalRedirects++;
            }

            //update text
            redirectsText.GetComponent<Animator>().SetTrigger("ChangeUp");

            IncreaseScore();

            ps.UpdateBricks();

            UpdateText();

            //spawn one brick if the brick is not an extra brick
            if (!brick.extraBrick)
            {
                                SpawnBrick(false);
            }

            //perk spawn
            perksHandler.SpawnPerk();

        }
        //set brick to inactive
        brick.gameObject.SetActive(false);
    }


    //spawn a new brick on the screen
    public void SpawnBrick(bool extraBrick)
    {
        //get a random position as a worldpoint
        Vector3 spawnWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(0, Screen.width), UnityEngine.Random.Range(0, Screen.height - 32), 10));

        //spawn at that position
        if (brickPool.TryGetNextObject(spawnWorldPoint, transform.rotation, out newBrick)) {

            //update its colour immediately
            newBrick.GetComponent<SpriteRenderer>().color = new Vector4(UnityEngine.Random.Range(0f, 1.0f), UnityEngine.Random.Range(0f, 1.0f), UnityEngine.Random.Range(0f, 1f), 1);

            newBrick.GetComponent<Animator>().Play("Form");
            newBrick.GetComponent<PolygonCollider2D>().enabled = true;

            //rotate original to random rotation
            newBrick.transform.Rotate(Vector3.forward * rotations[UnityEngine.Random.Range(0, rotations.Length)]);

            //update scale
            newBrick.GetComponent<Brick>().extraBrick = false;
            newBrick.transform.localScale = new Vector3(.35f, .35f, 1);
            if (extraBrick)
            {
                newBrick.GetComponent<Brick>().extraBrick= true;
                newBrick.name = "Brick (Extra)";
            }
        }
    }

    void IncreaseScore() {
        //increase score
        score++;

        //increase speed every 5 points
        SpeedHandler(true, speedIncrease);

        //check background
        GetComponent<Background_Handler>().CheckBackground();

        //check for spawn multiples bricks
        if (!increaseBricksOne && score >= 15) {
            notificationDisplay.DisplayNotification(perksHandler.brickIncreaseImage, "+2 New Bricks", 1, 0);
            for (int i = 0; i < 2; i++) {
                SpawnBrick(false);
                increaseBricksOne = true;
            }
        }

        if(!increaseBricksTwo && score >= 35) {
            notificationDisplay.DisplayNotification(perksHandler.brickIncreaseImage, "+4 New Bricks", 1, 0);
            for (int i = 0; i < 4; i++) {
                SpawnBrick(false);
                increaseBricksTwo = true;
            }
        }

        if (!increaseBricksThree && score >= 75) {
            notificationDisplay.DisplayNotification(perksHandler.brickIncreaseImage, "+6 New Bricks", 1, 0);
            for (int i = 0; i < 6; i++) {
                SpawnBrick(false);
                increaseBricksThree = true;
            }
        }
    }

    //update score, redirects, colour text
    public void UpdateText() {

        //if the score increase, pop up the indicator
        if(scoreText.text != score.ToString()) {
            scoreText.GetComponent<Animator>().SetTrigger("ChangeUp");
        }

        //update text
        redirectsText.text = totalRedirects.ToString();
        scoreText.text = score.ToString();
    }

    //combo
    public void HandleCombo() {
        if (comboCounter >= 2) {
            //game has begun
            comboPanel.SetActive(true);

            //if this is the first combo, use grow animation to show player he successfully activated a combo
            //otherwise play nothing, as he's already seen this before
            if (comboCounter == 2) {
                comboPanel.GetComponent<Animator>().Play("Grow");
            }
            //after 3 times, play animatio to shake the panel to encourage player to continue doing combos
            if (comboCounter >= 4) {
                comboPanel.GetComponent<Animator>().SetTrigger("Shake");
            }

            //update ui
            comboText.text = "x" + comboCounter.ToString();
        }
        //reset combo
        else if (comboPanel.activeSelf) { comboPanel.GetComponent<Animator>().SetTrigger("Exit"); }

        //if combo is higher than highest combo
        if (comboCounter > ps.modeStats[CustomizeHandler.gameId].bestCombo) {

            //record this as the new highest combo
            ps.modeStats[CustomizeHandler.gameId].bestCombo = comboCounter;

            //achievements
            if(comboCounter >= 3) {
                AchievementHandler.Unlock("Three for the price of one");
            }
            if (comboCounter >= 5) {
                AchievementHandler.Unlock("No finger required");
            }
            if (comboCounter >= 10) {
                AchievementHandler.Unlock("lucky");
            }
        }
    }

    public void SpeedHandler(bool increase, float amount)
    {
        // Speed rises only when score reaches the next threshold; during a temporary speed perk
        // the change goes to the saved speed instead.
        if (score >= speedIncreaseAmount && increase)
        {
            if (!tempSpeedActive)
            {
                speed += amount;

                speedIncreaseAmount = IncreaseSpeedAmount();

                //inform player of speed increase
                notificationDisplay.DisplayNotification(perksHandler.fasterSpeedImage, "Speed +", 1, 0);
            }
            else
            {
                oldSpeed += amount;

                speedIncreaseAmount = IncreaseSpeedAmount();
            }
        }
        else if (!increase)
        {
            if (!tempSpeedActive)
            {
                speed -= amount;
            }
            else
            {
                oldSpeed -= amount;
            }
        }

        //keep speed in reach for player
        speed = Mathf.Clamp(speed, 3, 17.5f);
    }

    /// <summary>
    /// Next threshold: +5 at score 5, then +15, then +25 from 100; e.g. 5 becomes 10, then 25, 40.
    /// </summary>
    private float IncreaseSpeedAmount() {
        float step = 0;
        if(score == 5) {
            step = 5;
        }
        if (score >= 10) {
            step = 15;
        }
        if (score >= 100) {
            step = 25;
        }
        return speedIncreaseAmount + step;
    }

    //speed perks
    public void TempSpeed(bool activate, float newSpeed)
    {
        // Saves the current speed to restore later; the ball is relaunched along the last swipe
        // direction.
        if (activate)
        {
            oldSpeed = speed;
            tempSpeedActive = true;
            speed = newSpeed;
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(directionX * speed, directionY * speed);
        }
        else if (!activate && tempSpeedActive)
        {
            tempSpeedActive = false;
            speed = oldSpeed;
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(directionX * speed, directionY * speed);
        }
    }

    //check how many lives the player has
    public void CheckLives()
    {
        // Rebuilds the life icons from scratch; Destroy is deferred to frame end, so old icons
        // linger briefly.
        foreach (Transform child in livesPanel.transform)
        {
            Destroy(child.gameObject);
        }
        if (extraLives > 0)
        {
            for (int i = 0; i < extraLives; i++)
            {
                extraLifeBall = Instantiate(ballImagePrefab, livesPanel.transform.position, Quaternion.identity);
                extraLifeBall.transform.SetParent(livesPanel.transform, false);
            }
        }
    }
}
