/*
 * Plays a shop purchase effect: the popup shows a closed box skinned for the product type and
 * shakes it with ever shorter pauses while the move sound plays. It then swaps in the open box
 * with a particle effect, the open sound and some decoration images, and finally hides itself.
 * ShowBuyBox stores the product type that DecoImageProcess reads later in the same run.
 */
using UnityEngine;
using System.Collections;

public class GachaBox : PopupUIBase
{
    [SerializeField]
    UISprite _closeBox;
    [SerializeField]
    UISprite _openBox;
    [SerializeField]
    ParticleSystem _openEffect;
    [SerializeField]
    UISprite[] _decoImage;
    [SerializeField]
    AudioClip _boxMoveSound;
    [SerializeField]
    AudioClip _boxOpenSound;
    [SerializeField]
    private float _animationTime = 0.5f;        //어느정도 시간동안 박스가 움직일건지에 대한 값.
    [SerializeField]
    private float _animationDeltaTime = 0.1f;   //박스가 움직일때 움직일 간격에 대한 값. 
    [SerializeField]
    private float _waitTime = 1f;
    //움직이는 각도. 가운데를 기준으로
    [SerializeField]
    float _rot = 10f;

    /// <summary>
    /// MAX means no product has been shown yet, so DecoImageProcess would show no decoration
    /// images.
    /// </summary>
    TypeDef.EProductType _productType = TypeDef.EProductType.MAX;

    public void InitUI()
    {
        // Hides the effect and hands both clips to the audio manager's Android loader ahead of the
        // first ShowBuyBox.
        _openEffect.gameObject.SetActive(false);
        SingletonBase<AudioManager>.Instance.AndroidLoadSound(new AudioClip[] { _boxMoveSound , _boxOpenSound });
    }
    //상점에서 상품을 선택하면 박스가 보이고 박스가 열려 상품을 획득했다는것을 상징하는 연출
    public Coroutine ShowBuyBox(TypeDef.EProductType productType)
    {
        gameObject.SetActive(true);
        _productType = productType;
        //상품에 따라 박스의 타입을 변경
        switch (productType)
        {
            // Any other product type keeps the sprite names from the previous call.
            case TypeDef.EProductType.CASH_GACHA:
                _closeBox.spriteName = "Shop_Box_Cash";
                _openBox.spriteName = "Common_ShopBoxOpen_Cash";
                break;
            case TypeDef.EProductType.GOLD_GACHA:
                _closeBox.spriteName = "Shop_Box_Gold";
                _openBox.spriteName = "Common_ShopBoxOpen_Gold";
                break;
            case TypeDef.EProductType.JEWEL_GACHA:
                _closeBox.spriteName = "Shop_Box_Jewel";
                _openBox.spriteName = "Common_ShopBoxOpen_Jewel";
                break;
        }

        // Sprite names were just changed, so each sprite is resized to its new image.
        _closeBox.MakePixelPerfect();
        _openBox.MakePixelPerfect();
        _closeBox.gameObject.SetActive(true);
        _openBox.gameObject.SetActive(false);
        _openEffect.gameObject.SetActive(false);

        // Returns the running coroutine so a caller can yield on it until the popup hides itself.
        return StartCoroutine(AnimationBox());
    }

    /// <summary>
    /// Left empty; AnimationBox hides the popup itself when it ends.
    /// </summary>
    protected override void ClosePopup()
    {
        
    }
    IEnumerator AnimationBox()
    {
        float time = _animationTime;
        float deltaTime = _animationDeltaTime;

        // The move sound is stopped explicitly once the shake ends.
        SingletonBase<AudioManager>.Instance.Play(_boxMoveSound, 1.0f, true);
        
        // The first tilt is _rot, then each step swings by twice _rot, so with 10 the box goes
        // +10, -10, +10 and so on.
        Vector3 boxRot = new Vector3(0, 0, _rot);
        _closeBox.transform.Rotate(boxRot);
        boxRot.z *= 2;

        while (time > 0f)
        {
            // Pauses shrink by 0.8 each pass (0.1, 0.08, 0.064 s by default), speeding up the
            // shake, while the countdown subtracts the frame's Time.deltaTime.
            yield return new WaitForSeconds(deltaTime);

            boxRot.z *= -1;
            _closeBox.transform.Rotate(boxRot);
            time -= Time.deltaTime;
            deltaTime *= 0.8f;
        }
        // Halving and negating the last step undoes the current tilt: after a +20 step the box is
        // at +10 and turns -10 back to zero. If the loop never ran, 20 becomes -10 and also
        // returns to zero.
        boxRot.z /= -2;
        _closeBox.transform.Rotate(boxRot);

        yield return new WaitForSeconds(0.2f);    // 헤더 이펙트가 켜기직전에 잠깐 텀을 준다.

        //열리는 박스 연출
        _openEffect.gameObject.SetActive(true);
        _openEffect.Play();
        SingletonBase<AudioManager>.Instance.Stop(_boxMoveSound);
        SingletonBase<AudioManager>.Instance.Play(_boxOpenSound);
        _openBox.gameObject.SetActive(true);
        _closeBox.gameObject.SetActive(false);

        // Shows the decoration images for the stored product type.
        DecoImageProcess();

        yield return new WaitForSeconds(_waitTime);
        _openEffect.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void DecoImageProcess()
    {
        // Gold shows one image, jewel two, cash three, any other type none; entries past the count
        // are hidden, clearing leftovers from a larger earlier count.
        int openImageCount = 0;
        switch (_productType)
        {
            case TypeDef.EProductType.GOLD_GACHA:
               openImageCount = 1;
                break;
            case TypeDef.EProductType.JEWEL_GACHA:
                openImageCount = 2;
                break;
            case TypeDef.EProductType.CASH_GACHA:
                openImageCount = 3;
                break;
        }
        
        for( int i = 0 ; i < _decoImage.Length ; i++ )
        {
            if(i < openImageCount)
                _decoImage[i].gameObject.SetActive(true);    
            else
                _decoImage[i].gameObject.SetActive(false);
        }
    }
}
