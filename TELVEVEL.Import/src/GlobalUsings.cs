// Lets files that import only TELVEVEL.Common call Resources.ResMan, the one ResMan of TELVEVEL.Common.Resources.
global using Resources = TELVEVEL.Common.Resources;
