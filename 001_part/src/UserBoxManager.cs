/*
 * Shows the user's present box as a grid of rows and accepts presents one at a time.
 * pushUserBoxList and pushOpen only send connectUserBoxList or connectUserBoxOpen to a component
 * on the same object, and the replies arrive in the two onComplete handlers. The list reply
 * rebuilds the grid from userBoxList. The open reply shows the received present, lowers the
 * present badge count, destroys the accepted row and reflows the grid. selectUserBox holds the row
 * of the latest pushOpen, and the open reply reads it.
 */
using UnityEngine;
using System.Collections;
using idol.response.userBox;
using System.Collections.Generic;
using idol.entity;

public class UserBoxManager : MonoBehaviour
{
    public GameObject userBoxItem;
    UserBoxResponse myUserBoxResponse = new UserBoxResponse();

    private string openID;
    public GameObject selectUserBox;

    private void pushUserBoxList()
    {
        gameObject.SendMessage("connectUserBoxList");
    }

    private void pushOpen(GameObject obj)
    {
        // The accept button sits two levels below the row object, so parent.parent is the row;
        // Label_id under the same Button holds the present id as text.
        selectUserBox = obj.transform.parent.parent.gameObject;
        openID = obj.transform.parent.FindChild("Label_id").GetComponent<UILabel>().text;
        gameObject.SendMessage("connectUserBoxOpen",openID);
    }

    private void onCompleteConnectUserBoxList(UserBoxResponse res)
    {
        if (res.success)
        {
            myUserBoxResponse = res;
            setUseBoxItem(myUserBoxResponse);
        }
        else
        {
            GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
        }
    }

    private void onCompleteConnectUserBoxOpen(UserBoxResponse res)
    {
        if (res.success)
        {
            GameObject.Find("GetWindow").GetComponent<MessageManager>().setGetWindow(selectUserBox.GetComponent<UserBoxStatus>().userBox);

            if (GameObject.Find("Button_present") != null)
            {
                // The badge count is read back from its label text; int.Parse throws if that label
                // holds anything but an integer.
                int presentCount = int.Parse(GameObject.Find("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().text);

                Debug.Log("number:" + presentCount);

                presentCount = presentCount - 1;
                // With a count of 1 the decrement gives 0, so the badge is hidden rather than
                // showing 0; a count of 3 would show 2.
                if (presentCount < 1)
                {
                    Debug.Log("erase");

                    GameObject.Find("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().enabled = false;

                    GameObject.Find("Button_present").transform.FindChild("sprite_presentCount").GetComponent<UISprite>().enabled = false;
                }
                else
                {
                    GameObject.Find("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().text = presentCount.ToString();
                }
            }

            // Destroy takes effect at the end of the frame, which is why the grid is repositioned
            // by a coroutine rather than immediately.
            Destroy(selectUserBox);

            GameObject.Find("MenuManager").SendMessage("updateMenuGachaCount");

            StartCoroutine("rePositonList");
        }
        else
        {
            // Failure reasons are checked in order: expiry first, then a full idol inventory,
            // otherwise a generic error.
            if (res.expire)
            {
                GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("期限切れです");
            }
            else
            {
                if (res.maxInventorySize)
                {
                    GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("アイドル所持枠がいっぱいなので\n受け取れません");
                }
                else
                {
                    GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
                }
            }
        }
    }

    private void setUseBoxItem(UserBoxResponse userBoxResponse)
    {
        Debug.Log("set box list");

        // Old rows are destroyed before the new ones are added; because Destroy is deferred, they
        // stay in the hierarchy until the frame ends.
        GameObject uigrid = gameObject.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
        foreach (Transform child in uigrid.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (UserBox i in userBoxResponse.userBoxList)
        {
            Debug.Log("userBox:" + i.idolId);

            GameObject item = Instantiate(userBoxItem) as GameObject;
            item.transform.parent = uigrid.transform;
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);

            item.GetComponent<UserBoxStatus>().userBox = i;

            Transform button = item.transform.FindChild("Button");
            // Routes the accept button's message to this manager, which is how pushOpen receives
            // the clicked button.
            button.FindChild("Button_accept").gameObject.GetComponent<UIButtonMessage>().target = gameObject;

            button.FindChild("Label_id").GetComponent<UILabel>().text = i.id.ToString();

            button.FindChild("Label_title").GetComponent<UILabel>().text = i.title;
            button.FindChild("Label_text").GetComponent<UILabel>().text = i.text;

            // Reward checks run in the order coin, gold, ticket, friend point, item, idol, and
            // each later match overwrites the sprite. A present with both coin and an item
            // therefore shows the item icon, and one with none keeps the prefab's sprite.
            if (i.coin != 0)
            {
                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "loginRewardIcon_1";
            }
            if (i.gold != 0)
            {
                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "loginRewardIcon_2";
            }
            if (i.ticket != 0)
            {
                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "loginRewardIcon_3";
            }

            if (i.friendPoint != 0)
            {
                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "friend";
            }

            if (i.itemId != 0)
            {
                button.FindChild("Sprite_chara").GetComponent<UISprite>().atlas = GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setItemAtlas(i.itemId);

                // Item ids are padded to five digits, so itemId 12 gives item_00012; idol ids are
                // padded to eight, so 345 gives icon_00000345.
                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "item_" + i.itemId.ToString().PadLeft(5, '0');
            }

            if (i.idolId != 0)
            {
                Idol idol = DataManager.getIdolData(i.idolId);

                button.FindChild("Sprite_chara").GetComponent<UISprite>().atlas =
				GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setAtlas(idol.atlasNo);

                button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName =
                   "icon_" + i.idolId.ToString().PadLeft(8, '0');
            }

            // MakePixelPerfect sizes the sprite to its texture, then the friend icon alone is
            // rescaled to 100 by 100, overriding that size.
            button.FindChild("Sprite_chara").GetComponent<UISprite>().MakePixelPerfect();
            if (button.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName == "friend")
            {
                button.FindChild("Sprite_chara").transform.localScale = new Vector3(100, 100, 10);
            }
        }
        StartCoroutine("rePositonList");
    }

    IEnumerator rePositonList()
    {
        // Waiting one frame lets the deferred Destroy calls finish, so UIGrid repositions only the
        // rows that remain.
        yield return 0;
        var uigrid = gameObject.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
        uigrid.GetComponent<UIGrid>().repositionNow = true;
    }
}
