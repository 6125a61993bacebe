using UnityEngine;
using System.Security.Cryptography;
using DrariNorClientDelegate;
using NetParam;
