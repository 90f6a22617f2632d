/*
 * Holds one preset per camera view: position at full zoom, rotation, zoom and availability flags,
 * orthographic size and a localized display name. The presets live in one static list built once.
 * GetAllCameras returns them in a new list sorted by name, and GetCameraInfos returns the first
 * preset of a type, or null.
 */
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Classes;
using UnityEngine;

namespace LibMETIER.Matchs.Joue.Camera
{
    public class CameraInfo
    {
        /// <summary>
        /// The Coach and TV presets have zoom off and are marked unavailable, and only the two 2D
        /// views set SizeOrthographic while the others keep 0. The lists returned by the static
        /// methods share these objects, so setting a property changes the preset for every caller.
        /// </summary>
        private static List<CameraInfo> infos = new List<CameraInfo>
        {
            new CameraInfo(CameraType._Coach, new Vector3(0,0,0), new Vector3(0,0,0),false,false),
            new CameraInfo(CameraType._TV, new Vector3(0,0,0),new Vector3(0,0,0),false,false),
            new CameraInfo(CameraType._2D_Vertical, new Vector3(0,0,15), new Vector3(0,180,0),true){SizeOrthographic=23},
            new CameraInfo(CameraType._2D_Horizontal, new Vector3(0,0,15), new Vector3(0,180,-90),true){SizeOrthographic=10},
            new CameraInfo(CameraType._East, new Vector3(0,24,8), new Vector3(110,0,0),true),
            new CameraInfo(CameraType._North, new Vector3(-13,0,15),new Vector3(0,145,90),true),
            new CameraInfo(CameraType._South, new Vector3(13,0,15),new Vector3(0,-145,-90),true),
            new CameraInfo(CameraType._SouthEast, new Vector3(10,-20,8.5f),new Vector3(-43,217,-50),true),
            new CameraInfo(CameraType._West, new Vector3(0,-24,8), new Vector3(-70,-180,0),true)
        };
        public CameraType Type { get; set; }
        public Vector3 PositionZoomFull { get; set; }
        public Vector3 Rotation { get; set; }
        public bool CanChangeZoom { get; set; }
        public bool IsAvailable { get; set; }
        public float ScaleZoomMax { get; set; }
        public string Name { get; set; }

        public float SizeOrthographic { get; set; }

        public CameraInfo(CameraType type, Vector3 positionZoomFull, Vector3 rotation, bool canChangeZoom, bool isAvailable=true, float scaleZoomMax=20)
        {
            Type = type;
            PositionZoomFull = positionZoomFull;
            Rotation = rotation;
            CanChangeZoom = canChangeZoom;
            ScaleZoomMax = scaleZoomMax;
            // The resource key is CAMERA_NAME followed by the uppercased enum name, so _TV gives
            // CAMERA_NAME_TV.
            Name = LibLOCA.Localisation.GetStringFromResources("CAMERA_NAME" + type.ToString().ToUpper());
            IsAvailable = isAvailable;
        }

        public static List<CameraInfo> GetAllCameras()
        {
            return infos.OrderBy(u => u.Name).ToList();
        }

        public static CameraInfo GetCameraInfos(CameraType type)
        {
            return infos.Where(u => u.Type == type).FirstOrDefault();
        }
    }
}
