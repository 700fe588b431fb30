using UnityEngine;

public class PetBehaviour : MonoBehaviour
{
    //Time200614: Define lại giá trị của thú cưng bởi vì PetData vẫn chưa đến đươc
    private const float CAT_SCALE = 0.7f;
    private const float PENGUIN_SCALE = 0.9f;

    public static int IDLE = 0;
    public static int WALK = 1;
    public static int GO_EAT = 2;
    public static int EATING = 3;
    public static int ANGRY = 4;
    public static int HUNGRY = 5;
    public SkeletonAnimation petSke;
    public SkeletonAnimation foodSke;
    [HideInInspector]
    private int status = 0;
    // animation của petType này
    public int petType = 0;
    public float speed = 0.1f;
    private int direction = 1;
    private Vector3 beginPos = new Vector3(-1.1f, 3.6f, -1.1f);
    float beginX = -1.1f;
    int beginDir = 1;
    float right = 5.4f;
    float left = -5.4f;

    void Start()
    {
        UpdateLocalScale(direction);
    }
    public int GetStatus()
    {
        return status;
    }
    void Update()
    {
        if (petSke.skeletonDataAsset.name == "loading_touch")
        {
            return;
        }

        if (status == WALK)
        {
            //walk behaviour
            if (direction > 0)
            {
                //going to left
                transform.Translate(-speed * Time.deltaTime, 0, 0);
                //change dir
                if (transform.position.x < left)
                {
                    changeDirection();
                }
            }
            else
            {
                //going to right
                transform.Translate(speed * Time.deltaTime, 0, 0);
                //change dir
                if (transform.position.x > right)
                {
                    changeDirection();
                }
            }
        }
        else if (status == GO_EAT)
        {
            if (direction > 0)
            {
                //going to left
                transform.Translate(-speed * 2f * Time.deltaTime, 0, 0);
                //reached food bowl
                if (transform.position.x <= beginX)
                {
                    playEating();
                }
            }
            else
            {
                //going to right
                transform.Translate(speed * 2f * Time.deltaTime, 0, 0);
                //reached food bowl
                if (transform.position.x >= beginX)
                {
                    playEating();
                }
            }
        }
    }
    void changeDirection()
    {
        direction = -direction;
        UpdateLocalScale(direction);
    }
    void UpdateLocalScale(int direction)
    {
        if (petType == 1)
        {
            transform.localScale = new Vector3(direction * CAT_SCALE, CAT_SCALE, 1);
        }
        else if (petType == 2)
        {
            transform.localScale = new Vector3(direction * PENGUIN_SCALE, PENGUIN_SCALE, 1);
        }
        else
        {
            transform.localScale = new Vector3(direction, 1, 1);
        }
    }

    // hàm này dùng chung cho tất cả các loại thú cưng do đó phải có nhiều kieur aimation khác nhau
    public void playMustIdle()
    {
        status = IDLE;

        petSke.timeScale = 1;

        // mèo và chim cánh cụt ngẫu nhiên trong 4 kiểu idle, các loại khác trong 2 kiểu
        string _key;
        if (petType == 1 || petType == 2)
        {
            int random = UnityEngine.Random.Range(0, 5);

            if (random == 0)
            {
                _key = "act_idle";
            }
            else if (random == 1)
            {
                _key = "act_idle2";
            }
            else if (random == 2)
            {
                _key = "act_idle3";
            }
            else
            {
                _key = "act_idle4";
            }
        }
        else
        {
            int random = UnityEngine.Random.Range(0, 2);

            if (random == 0)
            {
                _key = "act_idle";
            }
            else
            {
                _key = "act_idle2";
            }
        }

        petSke.skeleton.SetToSetupPose();
        petSke.state.SetAnimation(0, _key, false, new Callback(playIdle), 0f);
    }

    // hàm này dùng riêng cho mèo để chơi animation ngủ trong giỏ
    public void CatPlaySleep()
    {
        status = IDLE;

        if (petSke.AnimationName != null && petSke.AnimationName != "sleep")
        {
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_sleep_in_basket", true, null, 0f);
        }
    }
    // hàm này dùng riêng cho mèo để nhảy ra khỏi giỏ
    public void CatPlayGetOut()
    {
        status = IDLE;

        //Time150614: Thay màu mèo lúc ngủ về màu default.
        petSke.initialSkinName = "trangphuc_0";
        petSke.Reset();
        petSke.skeleton.SetToSetupPose();
        petSke.state.SetAnimation(0, "act_jump_out_basket", false, new Callback(playIdle), 0f);
    }
    // hàm này dùng riêng cho penguin khi ngủ
    public void PenguinPlaySleep()
    {
        status = IDLE;

        if (petSke.AnimationName != null && petSke.AnimationName != "sleep")
        {
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_hungry", true, null, 0f);
        }
    }
    // hàm này dùng riêng cho penguin khi thức dậy
    public void PenguinPlayGetOut()
    {
        status = IDLE;
        petSke.skeleton.SetToSetupPose();
        petSke.state.SetAnimation(0, "act_idle", false, new Callback(playIdle), 0f);
    }

    // trong hàm này, động vật sẽ chạy hàm idle random tại vị trí mình đang đứng
    public void playIdle()
    {
        int random = UnityEngine.Random.Range(0, 10);
        status = IDLE;
        petSke.timeScale = 1;

        string _key = "";
        if (random == 0)
        {
            _key = "act_idle";
        }
        else if (random == 1)
        {
            _key = "act_idle2";
        }
        else if (random == 2)
        {
            _key = "act_idle3";

            if (petType == 0)
            {
                Global.sound.play(enumSound.SFX_Dog, false);
            }
            else if (petType == 1)
            {
                Global.sound.play(enumSound.SFX_Cat, false);
            }

        }
        // trong this block, tại idle 0,1,2 thì các loại động vật có animation giống nhau, animation 4 sẽ dùng riêng cho cat
        // với cat, nếu random = 3 thì hiện idle 4, nếu không thì hiện walking
        // nếu là loại khác cat thì hiện animation walking
        else if (petType == 1)
        {
            if (random == 3)
            {
                _key = "act_idle4";
            }
            else
            {
                _key = "act_walk";
                status = WALK;
            }
        }
        else
        {
            _key = "act_walk";
            status = WALK;
        }

        if (petSke.state != null)
        {
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, _key, false, new Callback(playIdle), 0f);
        }
    }

    public void playEat()
    {
        status = GO_EAT;

        //move to foodBowl
        if (transform.position.x > beginX)
        {
            if (direction < 0)
            {
                changeDirection();
            }
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_walk", true, null, 0f);
            petSke.timeScale = 2;
        }
        else if (transform.position.x < beginX)
        {

            if (direction > 0)
            {
                changeDirection();
            }
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_walk", true, null, 0f);
            petSke.timeScale = 2;
        }
        else
        {
            playEating();
        }
    }
    private void playEating()
    {
        petSke.timeScale = 1;
        direction = 1;
        UpdateLocalScale(direction);
        transform.localPosition = beginPos;
        status = EATING;
        petSke.skeleton.SetToSetupPose();
        petSke.state.SetAnimation(0, "act_eat", false, new Callback(playMustIdle), 0f);
        Invoke("playBoneEat", 1);
    }
    private void playBoneEat()
    {
        foodSke.gameObject.SetActive(true);
        petSke.skeleton.SetToSetupPose();
        foodSke.state.SetAnimation(0, "act_eat", false, new Callback(setDisableBone), 0f);
    }
    private void setDisableBone()
    {
        foodSke.gameObject.SetActive(false);
        BGObjectsHandler.instance.dogStatus.show();
    }
    public void playHungry()
    {
        status = HUNGRY;
        if (petSke.state != null)
        {
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_hungry", true, null, 0f);
        }
    }
    public void playBite()
    {
        status = ANGRY;
        if (petSke.state != null)
        {
            petSke.skeleton.SetToSetupPose();
            petSke.state.SetAnimation(0, "act_bite", true, null, 0f);
        }
    }
    public void resetPosition()
    {
        transform.localPosition = beginPos;
    }
    public void randomPosition()
    {
        Vector3 pos = beginPos;
        changeDirection();
        pos.x = UnityEngine.Random.Range(-5f, 5f);
        transform.localPosition = pos;
    }
}
