/*
 * Five empty UIAnchor subclasses. As distinct types, each can be fetched separately by
 * GetComponent.
 */
using UnityEngine;

public class CustomAnchor1 : UIAnchor { }
public class CustomAnchor2 : UIAnchor { }
public class CustomAnchor3 : UIAnchor { }
public class CustomAnchor4 : UIAnchor { }
public class CustomAnchor5 : UIAnchor { }
