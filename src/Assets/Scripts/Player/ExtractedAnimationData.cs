// Rotation curves extracted offline from the turning animation clips: for each animator state, its clip and how much
// of the clip's total turn is done at evenly spaced normalized times. AnimMatchTarget reads them to rotate an actor
// in step with the animation while matching a target.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExtractedAnimationData
{
    [Serializable]
    public class ClipRotationData
    {
        public string stateName;    //Full state path, e.g. "Base Layer.Turn_Left_90"
        public AnimationClip clip;
        public List<float> normalizedRotationSamples = new List<float>();   //0 at the start, 1 when the turn is complete
    }

    public List<ClipRotationData> clipRotationDataList = new List<ClipRotationData>();

    //The clip of the state the animator is playing (or blending into) on the base layer
    public AnimationClip PickClip(Animator animator)
    {
        if (animator == null)
            return null;

        int stateHash = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0).fullPathHash : animator.GetCurrentAnimatorStateInfo(0).fullPathHash;

        foreach (ClipRotationData clipData in clipRotationDataList)
        {
            if (Animator.StringToHash(clipData.stateName) == stateHash)
                return clipData.clip;
        }

        return null;
    }

    //Share of the total rotation done at normalizedTime; an even turn when the clip has no extracted curve
    public float GetNormalizedRotation(AnimationClip clip, float normalizedTime)
    {
        float time = Mathf.Clamp01(normalizedTime);

        ClipRotationData clipData = null;
        if (clip != null)
        {
            clipData = clipRotationDataList.Find(x => x.clip == clip || (x.clip != null && x.clip.name == clip.name));
        }

        if (clipData == null || clipData.normalizedRotationSamples.Count < 2)
            return time;

        List<float> samples = clipData.normalizedRotationSamples;
        float position = time * (samples.Count - 1);
        int index = Math.Min((int)position, samples.Count - 2);

        return Mathf.Lerp(samples[index], samples[index + 1], position - index);
    }
}
