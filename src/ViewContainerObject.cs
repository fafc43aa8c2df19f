using System.Collections;using System.Collections.Generic;using UnityEngine;public class ViewContainerObject:CachedMonoBehaviour{public ViewContainerObject(){}}
