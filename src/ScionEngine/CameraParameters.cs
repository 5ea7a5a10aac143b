using UnityEngine;

namespace ScionEngine {
    /// <summary>
    /// Values are 0, 1, 2 and 4, so casting the integer 3 gives no named member.
    /// </summary>
    public enum CameraMode
    {
        /// <summary>
        /// Ignore AN, NDS and Focal parameters. Done using the Aperture field.
        /// Possible approaches to achieve this: 
        /// HDR tonemapping, Depth of Field/Bokeh-Blur, blur/noise/vignetting, Bloom, Lens flare, Chromatic aberration, dirt 
        /// </summary>
        Off = 0,

        /// <summary>
        /// Only non expensive operations
        /// Input parameters are aperture, shutter speed, ISO
        /// </summary>
        Manual = 1,

        /// <summary>
        /// Automatic adaption of the camera setting according to the light environment
        /// Input parameters are Aperture Value and NDS
        /// </summary>
        AutoPriority = 2,

        /// <summary>
        /// Ignore shutter speed and ISO based on the aperture value
        /// </summary>
        AperturePriority = 4,
    }

    public struct CameraParameters
    {
        // Modes
        public CameraMode cameraMode;

        // Focal parameters
        public float focalLength; // mm
        /// <summary>
        /// This is in metres while focalLength is in millimetres, so 50 mm would be 0.05 here.
        /// </summary>
        public float apertureDiameter; // m

        // Autoexposure / Exposure parameters
        public float fNumber; // AN or f/x where x is aperture value
        public float ISO;
        /// <summary>
        /// Holds the exposure time, usually a fraction: 1/60 s is about 0.0167.
        /// </summary>
        public float shutterSpeed; // S ->usually with 1/x
        /// <summary>
        /// x is the minimum exposure and y the maximum.
        /// </summary>
        public Vector2 minMaxExposure; // min; max
        public float exposureCompensation;        

        // misc
        public float fieldOfView;
        public float adaptionSpeed;
        public float aspect;
        public float nearPlane;
        public float farPlane;
        
        // motion blur
        public Matrix4x4 previousViewProjection;
    }
}
