using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesManager : Cross.SingletonDontDestroy<GooglePlayGamesManager>
{

    // 구글에서 로그인했는지 저장할 변수
    public static bool googlePlaySignIn;

    // 초기화 메서드
    public static void Initialize(System.Action action)
    {
        SignIn(action);
    }

    // 구글 플레이 서버에 로그인을 요청하는 메서드
    public static void SignIn(System.Action action)
    {
        // Play Games Platform 플러그인 활성화
        PlayGamesPlatform.Activate();

        // 구글 플레이 서버에 로그인을 요청하고 결과를 처리
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("login: " + success);
            // Both branches invoke the callback, so the caller always continues whether sign-in
            // succeeded or failed. A failed attempt leaves googlePlaySignIn unchanged, so an
            // earlier true value stays set.
            if (success == true)
            {
                // 로그인 성공
                googlePlaySignIn = true;
                action.Invoke();
            }
            else
            {
                action.Invoke();
            }
        });
    }

    // 구글 플레이 서버에 로그아웃을 요청하는 메서드
    public static void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        // The flag is cleared after the platform sign-out call, so code reading it sees false once
        // this method returns.
        googlePlaySignIn = false;
    }

    // 구글 서버에 점수를 저장하는 메서드
    public static void GooglePlayScoreSet(int score, string id)
    {
        // The result is only logged; the caller gets no report of a failed score post.
        Social.ReportScore(score, id, success =>
        {
            Debug.Log("login: " + success);
        });
    }

}
