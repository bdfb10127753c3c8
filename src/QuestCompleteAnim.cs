/*
 * On each quest-done event, fades the quest background and text in and scales the text to 1.7 over
 * 1.5 s, then plays back once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestCompleteAnim : MonoBehaviour
{
    [SerializeField] private Image questBackground;
    [SerializeField] private Image questText;

    private void OnEnable()
    {
        QuestsManager.OnQuestDone += StartAnim;
    }
    
    private void OnDisable()
    {
        QuestsManager.OnQuestDone -= StartAnim;    }

    private void StartAnim()
    {
        // Two yoyo loops run forward then back, 3 s in all, and all three tweens share these
        // settings.
        var seq = new TweenParams().SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
        questBackground.DOFade(1,1.5f).SetAs(seq);
        questText.DOFade(1,1.5f).SetAs(seq);
        questText.GetComponent<RectTransform>().DOScale(new Vector3(1.7f,1.7f,1.7f),1.5f).SetAs(seq);
    }
    
}
