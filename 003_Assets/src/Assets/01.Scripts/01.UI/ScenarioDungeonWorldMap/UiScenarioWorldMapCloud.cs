/*
 * Animates one cloud sprite drifting horizontally across the world map. Awake fixes the bounds,
 * the speed range and the translucency, and keeps the starting position so that its z survives
 * every repositioning. Init picks a random direction, speed and spot inside the bounds. Update
 * moves the cloud each frame. Once it passes either horizontal bound, Update respawns it at the
 * opposite edge with a new random direction, height and speed.
 */
using UnityEngine;

public class UiScenarioWorldMapCloud : MonoBehaviour
{
    public enum MoveDirection
    {
        Left,
        Right
    }

    public UISprite Cloud;

    private UiScenarioWorldMapCloud.MoveDirection direction;
    private float speed;
    private float leftLimit;
    private float rightLimit;
    private float upLimit;
    private float downLimit;
    private int minSpeed;
    private int maxSpeed;
    private Vector3 localPosition;

    void Awake()
    {
        // The left bound extends past -360 by the sprite's width; for example, a width of 200
        // gives -560.
        this.leftLimit = -360 - Cloud.localSize.x;
        this.rightLimit = 360;
        this.upLimit = 300;
        this.downLimit = -450;
        this.minSpeed = 30;
        this.maxSpeed = 50;

        this.localPosition = Cloud.transform.localPosition;

        // 150 of 255, about 0.59 opacity.
        Cloud.alpha = 150.0f / 255.0f;
    }

    public void Init()
    {
        // Next() % 2 maps even draws to Left and odd draws to Right.
        this.direction = (MoveDirection)(GameInstance.Instance.RandomGenerator.Next() % 2);
        // Speed is the draw modulo 20, plus 30; for example, a draw of 57 gives 57 % 20 + 30 = 47.
        this.speed = GameInstance.Instance.RandomGenerator.Next() % (this.maxSpeed - this.minSpeed) + this.minSpeed;
        // Float modulo keeps x within the span above leftLimit; for example, leftLimit -560 and a
        // draw of 1000 give 1000 % 920 - 560 = -480. y uses the 750-wide span above -450.
        var position = new Vector3(GameInstance.Instance.RandomGenerator.Next() % (this.rightLimit - this.leftLimit) + this.leftLimit, GameInstance.Instance.RandomGenerator.Next() % (this.upLimit - this.downLimit) + this.downLimit, localPosition.z);
        Cloud.transform.localPosition = position;
        this.localPosition = position;
        this.gameObject.SetActive(true);
    }

    void Update()
    {
        if (this.gameObject.activeInHierarchy)
        {
            switch (this.direction)
            {
                case MoveDirection.Left:
                    {
                        var cloudPos = this.Cloud.transform.localPosition;
                        cloudPos.x -= (this.speed * Time.deltaTime);
                        this.Cloud.transform.localPosition = cloudPos;
                    }
                    break;
                case MoveDirection.Right:
                    {
                        var cloudPos = this.Cloud.transform.localPosition;
                        cloudPos.x += (this.speed * Time.deltaTime);
                        this.Cloud.transform.localPosition = cloudPos;
                    }
                    break;
            }

            // The checks are strict, so a cloud placed exactly on a bound does not wrap again.
            if (this.Cloud.transform.localPosition.x < this.leftLimit || this.Cloud.transform.localPosition.x > this.rightLimit)
            {
                this.direction = (MoveDirection)(GameInstance.Instance.RandomGenerator.Next() % 2);

                switch (this.direction)
                {
                    case MoveDirection.Left:
                        // A left-moving cloud restarts at the right bound and a right-moving one
                        // at the left bound, so it travels back across the whole span.
                        this.Cloud.transform.localPosition = new Vector3(this.rightLimit, GameInstance.Instance.RandomGenerator.Next() % (this.upLimit - this.downLimit) + this.downLimit, localPosition.z);
                        break;
                    case MoveDirection.Right:
                        this.Cloud.transform.localPosition = new Vector3(this.leftLimit, GameInstance.Instance.RandomGenerator.Next() % (this.upLimit - this.downLimit) + this.downLimit, localPosition.z);
                        break;
                }
                // After a wrap the speed is draw % 40 + 10, not the minSpeed to maxSpeed range
                // that Init uses; for example, a draw of 57 gives 27.
                this.speed = GameInstance.Instance.RandomGenerator.Next() % 40 + 10;
            }
        }
    }
}
