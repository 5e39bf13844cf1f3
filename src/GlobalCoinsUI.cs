/*
 * Spawns floating coin labels that fade in, fly to a counter target and credit CoinManager near
 * the end of the flight. AddCoins schedules a label for the main amount and, for sale coins, a
 * second one placed lower and spawned later. Each label is built after its delay and passed to
 * StartTweening, which chains fade, move, credit and destroy tweens. Coins are credited only
 * through that chain, so with no prefab set nothing is added.
 */
using Welrinor;
using UnityEngine;

public class GlobalCoinsUI : WelrinorSingletonSafe<GlobalCoinsUI>
{
    public CoinsUI coinsUIPrefab;
    public Transform finalPosition;
    public Transform finalBackupPosition;
    public Transform defaultPosition;

    /// <summary>
    /// Fade-in length in seconds, and also the floor for the move delay and the fade-out length.
    /// </summary>
    float alphaCoinsTime = 0.5f;

    public void AddCoinsDefault(int value, int saleCoins = 0, float animationStartDelay = 0f, bool ignoreTimeScale = false)
    {
        AddCoins(defaultPosition.position, value, saleCoins, animationStartDelay, 2f, 0f, 1.25f, ignoreTimeScale);
    }

    public void AddCoins(Vector3 spawnPosition, int value, int saleCoins = 0, float animationStartDelay = 0f, float animationTime = 2f, float spawnDelay = 0f, float saleAddSpawnDelay = 1.25f, bool ignoreTimeScale = false)
    {
        // Zero or negative amounts are logged with a stack trace and dropped, and any sale coins
        // are dropped with them.
        if (value <= 0)
        {
            WelrinorLog.Error(gameObject.name + " : asking me to add zero coins at: " + UnityEngine.StackTraceUtility.ExtractStackTrace());
            return;
        }

        SpawnBonusCoins(spawnPosition, value, spawnDelay, animationStartDelay, animationTime, ignoreTimeScale);

        if (saleCoins > 0)
        {
            // The sale label sits half a unit lower and appears saleAddSpawnDelay seconds later,
            // 1.25 by default.
            var offsetPosition = spawnPosition + 0.5f * Vector3.down;
            SpawnBonusCoins(offsetPosition, saleCoins, spawnDelay + saleAddSpawnDelay, animationStartDelay, animationTime, ignoreTimeScale);
        }
    }

    void SpawnBonusCoins(Vector3 spawnPosition, int value, float spawnDelay = 0f, float animationStartDelay = 0f, float animationTime = 2f, bool ignoreTimeScale = false)
    {
        LeanTween
            .delayedCall(spawnDelay, () =>
            {
                if (coinsUIPrefab != null)
                {
                    var coins = Instantiate(coinsUIPrefab);
                    // Parenting here first, without keeping world values, places the label inside
                    // this UI before its world position is set.
                    coins.transform.SetParent(transform, false);
                    coins.transform.position = spawnPosition;
                    coins.transform.rotation = Quaternion.Euler(Vector3.zero);
                    coins.Set(value);
                    // Reparenting keeps the world position, so the label stays at its spawn point
                    // under whichever target is active; the target is read again when the move
                    // starts.
                    coins.transform.SetParent(GetFinalPosition());

                    StartTweening(coins.GetComponent<CanvasGroup>(), value, animationStartDelay, animationTime, ignoreTimeScale);
                }

            })
            .setIgnoreTimeScale(ignoreTimeScale);
    }

    void StartTweening(CanvasGroup canvasGroup, int value, float startAnimationDelay, float animationTime, bool ignoreTimeScale = false)
    {
        // The prefab root needs a CanvasGroup. With defaults (time 2, delay 0), the move runs from
        // 0.5s to 2.5s, the fade-out from 1.5s to 2.5s, coins are credited at 2.1s and the label
        // is destroyed at 2.3s.
        canvasGroup.alpha = 0;
        LeanTween
            .value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 0, 1, alphaCoinsTime)
            .setIgnoreTimeScale(ignoreTimeScale);

        LeanTween
            .delayedCall(gameObject, Mathf.Max(startAnimationDelay, alphaCoinsTime), () =>
            {
                LeanTween
                    .move(canvasGroup.gameObject, GetFinalPosition().position, animationTime)
                    .setEase(LeanTweenType.easeOutExpo)
                    .setIgnoreTimeScale(ignoreTimeScale);

                LeanTween
                    .value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 1, 0, Mathf.Max(0.5f * animationTime, alphaCoinsTime))
                    .setDelay(0.5f * animationTime)
                    .setIgnoreTimeScale(ignoreTimeScale);

                LeanTween
                    .delayedCall(0.8f * animationTime, () => AddCurrency(value))
                    .setIgnoreTimeScale(ignoreTimeScale);

                LeanTween
                    .delayedCall(0.9f * animationTime, () => Destroy(canvasGroup.gameObject))
                    .setIgnoreTimeScale(ignoreTimeScale);
            })
            .setIgnoreTimeScale(ignoreTimeScale);
    }

    Transform GetFinalPosition()
    {
        return finalBackupPosition.gameObject.activeInHierarchy ? finalBackupPosition : finalPosition;
    }

    void AddCurrency(int value)
    {
        CoinManager.Instance.Add(value);
    }
}
