/*
 * A gate that, when doorTransform is set, slides its own transform to local height moveYPosition
 * over moveDuration with a DOTween tween, then destroys its GameObject when the move completes.
 * Open first switches the lights to openedColor and kills any running tween; OnDestroy kills the
 * tween too. OpenInstantly skips the tween, sets the height directly and destroys the gate at
 * once, even without a doorTransform. PlayParticle keeps exactly one particle tracked, swapping
 * the old one for the new.
 */
using DG.Tweening;
using UnityEngine;

public class TkGate : MonoBehaviour
{
    [SerializeField] private TkParticlePlayer particlePlayer;
    [SerializeField] private float moveDuration = 0.8f;
    [SerializeField] private float moveYPosition = -5f;
    [SerializeField] private Transform doorTransform;
    [SerializeField] private MeshRenderer[] lightMeshes;
    [SerializeField] private Color openedColor = Color.green;
    [SerializeField] private Color closedColor = Color.red;
    
    private Tween moveTween;
    private readonly string lightProperty = "_Color";
    private TkParticleEnum currentParticle = TkParticleEnum.None;
    private int soundId = -1;

    public void Initialise()
    {
        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }
    }

    private void OnDestroy()
    {
        TkUtils.KillTween(moveTween);
    }

    public void Open()
    {
        TkUtils.KillTween(moveTween);
        ShowOpenedLight();

        if (doorTransform != null)
        {
            soundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_gate_open", transform.position);
            
            moveTween = transform.DOLocalMoveY(moveYPosition, moveDuration)
                .OnComplete(() =>
                {
                    OnMoveDownComplete();
                    
                });
        }
    }

    public void OpenInstantly()
    {
        ShowOpenedLight();
        if (doorTransform != null)
        {
            Vector3 targetYPos = transform.localPosition;
            targetYPos.y = moveYPosition;
            transform.localPosition = targetYPos;
        }
        OnMoveDownComplete();
    }

    public void PlayParticle(TkParticleEnum particleName)
    {
        if (particlePlayer != null)
        {
            // Stops the previously played particle first; before the first call this is
            // TkParticleEnum.None.
            particlePlayer.Stop(currentParticle);
            currentParticle = particleName;
            particlePlayer.Play(currentParticle);
        }
    }

    private void ShowOpenedLight()
    {
        foreach (MeshRenderer lightMesh in lightMeshes)
        {
            // Reading .material gives each renderer its own material instance, so only this gate's
            // lights change colour.
            lightMesh.material.SetColor(lightProperty, openedColor);
        }
    }
    
    private void OnMoveDownComplete()
    {
        Destroy(gameObject);
    }
}
