using UnityEngine;

// pointer 애니메이션 스크립트
public class PointerAnim : MonoBehaviour {

    // 세가지 상태의 텍스쳐
    public Texture2D normalPointer;
    public Texture2D[] activePointer;
    public Texture2D[] loadingPointer;

    private bool bIsActive;

    private int iIndex;
    private int iLastIndex = -1;

    private float fActiveIndex;
    private float fCurrentTime;

    private float fSpeed = 1f;

    private bool bLoading;

    private bool bSetActive;
    /// <summary>
    /// Starting true makes the first Update show activePointer[0], so that array must not be empty,
    /// and an early SetUnActive call is ignored.
    /// </summary>
    private bool bSetUnActive = true;

    private bool bLoaded;

	// Use this for initialization
	void Start () {
	
	}

    // 받은 게이즈가 활성화 상태인지
    public bool IsActive()
    {
        return bIsActive;
    }

    // pointer 활성화 상태 설정
    // 한프레임만 실행했던 이전과는 차이가 있음
    public void SetActive()
    {
        if (bSetActive)
            return;

        // 활성화된 상태에서 다시 활성화 페이드 아웃
        bSetActive = true;
        fCurrentTime = 0f;
        bSetUnActive = false;
        // Resetting iLastIndex forces the next Update to assign a texture even if the frame index
        // is unchanged.
        iLastIndex = -1;
        bIsActive = true;
        bLoading = false;
    }

    public void SetUnActive()
    {
        if (bSetUnActive)
            return;

        bSetActive = false;
        bSetUnActive = true;

        fCurrentTime = 0f;
        iLastIndex = -1;
        bIsActive = false;
        bLoading = false;
    }

    // pointer normal 상태로 설정
    public void SetNormal()
    {
        bIsActive = false;
        bSetUnActive = false;
        fCurrentTime = 0f;
        iLastIndex = -1;
        
        GetComponent<Renderer>().material.mainTexture = normalPointer;
        bLoading = false;
    }

    // Loading 상태인지 확인
    public bool IsLoading()
    {
        return bLoading;
    }

    // Loading 애니메이션 상태 설정
    public void SetLoading(float _fSpeed)
    {
        // loading 상태에서 다시 loading 상태 설정을 방지
        if (bLoading)
            return;

        fSpeed = _fSpeed;

        bLoading = true;
        fCurrentTime = 0f;
        iLastIndex = -1;
    }

    // Loading 상태가 끝났는지 확인
    // true를 반환하여 로딩이 끝났다는 것을 전달
    public bool Loaded()
    {
        // Reading the flag clears it, so each finished loading is reported only once.
        bool _bLoaded = bLoaded;
        bLoaded = false;

        return _bLoaded;
    }

    // normal 상태, active상태, loading 상태 구분하여 pointer 텍스쳐 설정
    void Update()
    {
        // loading 애니메이션 재생
        if (bLoading)
        {
            // Advances 45 frames per second scaled by fSpeed; with 30 textures and fSpeed 1 the
            // animation ends after about 0.67 s.
            fCurrentTime += Time.deltaTime * 45 * fSpeed;

            iIndex = (int)fCurrentTime;
            // Clamping keeps the index valid on the finishing frame; loadingPointer must hold at
            // least one texture.
            if (iIndex >= loadingPointer.Length)
            {
                iIndex = loadingPointer.Length - 1;
                bLoading = false;

                // Loading 상태가 끝나면 pointer 초기화
                SetNormal();

                // Loaded 상태가 됨
                bLoaded = true;
            }

            // index가 변경되었다면 텍스쳐도 변경
            // A finished loading has set the normal texture, which the last frame must not cover.
            if(bLoading && iLastIndex != iIndex)
            {
                GetComponent<Renderer>().material.mainTexture = loadingPointer[iIndex];
                iLastIndex = iIndex;
            }
        }

        // 활성화 애니메이션 재생
        if (bSetActive)
        {
            // fActiveIndex is never reset, so activating after a partial deactivate resumes from
            // the current frame.
            fActiveIndex += Time.deltaTime * 45;
            if (fActiveIndex >= activePointer.Length)
            {
                fActiveIndex = activePointer.Length - 1;
                bSetActive = false;
            }

            if(iLastIndex != (int)fActiveIndex)
            {
                GetComponent<Renderer>().material.mainTexture = activePointer[(int)fActiveIndex];
                iLastIndex = (int)fActiveIndex;
            }
        }

        if(bSetUnActive)
        {
            fActiveIndex -= Time.deltaTime * 45;
            if (fActiveIndex < 0)
            {
                fActiveIndex = 0;
                bSetUnActive = false;
            }

            if(iLastIndex != (int)fActiveIndex)
            {
                GetComponent<Renderer>().material.mainTexture = activePointer[(int)fActiveIndex];
                iLastIndex = (int)fActiveIndex;
            }
        }
    }
}
