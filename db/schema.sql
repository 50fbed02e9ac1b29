DROP TABLE IF EXISTS `DeviceConfigModel`;
CREATE TABLE `DeviceConfigModel` (
  `Id` VARCHAR(64) NOT NULL,
  `Name` VARCHAR(255),
  `ProjectId` VARCHAR(64),
  `ViewType` INT,
  `DisableState` INT,
  `CreateTime` DATETIME,
  `EquipmentImg` VARCHAR(255),
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DeviceConfigMethodModel`;
CREATE TABLE `DeviceConfigMethodModel` (
  `Id` VARCHAR(64) NOT NULL,
  `DeviceconfigId` VARCHAR(64),
  `ParameterName` VARCHAR(255),
  `CreateTime` DATETIME,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DeviceConfigMethodParametersModel`;
CREATE TABLE `DeviceConfigMethodParametersModel` (
  `Id` VARCHAR(64) NOT NULL,
  `DeviceconfigId` VARCHAR(64),
  `DeviceconfigMethodId` VARCHAR(64),
  `Type` INT,
  `ParameterName` VARCHAR(255),
  `Sort` INT,
  `CreateTime` DATETIME,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DeviceConfigPointModel`;
CREATE TABLE `DeviceConfigPointModel` (
  `Id` VARCHAR(64) NOT NULL,
  `ProjectId` VARCHAR(64),
  `PointName` VARCHAR(255),
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DeviceConfigTypeModel`;
CREATE TABLE `DeviceConfigTypeModel` (
  `Id` VARCHAR(64) NOT NULL,
  `ProjectId` VARCHAR(64),
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DevicePositionModel`;
CREATE TABLE `DevicePositionModel` (
  `Id` VARCHAR(64) NOT NULL,
  `ProjectId` VARCHAR(64),
  `Name` VARCHAR(255),
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `ExperimentModel`;
CREATE TABLE `ExperimentModel` (
  `Id` VARCHAR(64) NOT NULL,
  `Status` INT,
  `OperationType` INT,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `ExperimentRunLog`;
CREATE TABLE `ExperimentRunLog` (
  `Id` VARCHAR(64) NOT NULL,
  `Status` INT,
  `OperationType` INT,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `ExperimentRunChoiceBacteraModel`;
CREATE TABLE `ExperimentRunChoiceBacteraModel` (
  `RunChoiceBacteraId` VARCHAR(64) NOT NULL,
  `ExperimentId` VARCHAR(64),
  `SourceBarcode` VARCHAR(255),
  `Identification` INT,
  `TakePhotoTime` DATETIME,
  PRIMARY KEY (`RunChoiceBacteraId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `ExperimentRunDetailModel`;
CREATE TABLE `ExperimentRunDetailModel` (
  `RunChoiceBacteraId` VARCHAR(64) NOT NULL,
  `StepIndex` INT NOT NULL,
  `ExperimentId` VARCHAR(64),
  PRIMARY KEY (`RunChoiceBacteraId`, `StepIndex`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `ErrorStateModel`;
CREATE TABLE `ErrorStateModel` (
  `Id` VARCHAR(64) NOT NULL,
  `OperationState` INT,
  `CreateTime` DATETIME,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `PositionModel`;
CREATE TABLE `PositionModel` (
  `id` VARCHAR(64) NOT NULL,
  `name` VARCHAR(255),
  `software_information_id` VARCHAR(64),
  `relation_Id` VARCHAR(64),
  `type` INT,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `RackConfigModel`;
CREATE TABLE `RackConfigModel` (
  `id` VARCHAR(64) NOT NULL,
  `software_information_id` VARCHAR(64),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `RacksetLayerModel`;
CREATE TABLE `RacksetLayerModel` (
  `id` VARCHAR(64) NOT NULL,
  `software_information_id` VARCHAR(64),
  `rack_num` INT,
  `rack_layer` INT,
  `create_time` DATETIME,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `t_userinfo`;
CREATE TABLE `t_userinfo` (
  `Id` VARCHAR(64) NOT NULL,
  `authority` VARCHAR(255),
  `status` INT,
  `username` VARCHAR(255),
  `userpwd` VARCHAR(255),
  `truename` VARCHAR(255),
  `loginstate` INT,
  `logintime` DATETIME,
  `department` VARCHAR(255),
  `phone` VARCHAR(255),
  `email` VARCHAR(255),
  `EffectiveDate` DATETIME,
  `pcmac` VARCHAR(255),
  `pcip` VARCHAR(255),
  `authorize` VARCHAR(255),
  `Remark` VARCHAR(255),
  `loginerrornum` INT,
  `LockTime` DATETIME,
  `createname` VARCHAR(255),
  `createtime` DATETIME,
  `modifyname` VARCHAR(255),
  `modifytime` DATETIME,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `t_roles`;
CREATE TABLE `t_roles` (
  `Id` VARCHAR(64) NOT NULL,
  `Name` VARCHAR(255),
  `MenuId` VARCHAR(64),
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `t_menu`;
CREATE TABLE `t_menu` (
  `Id` VARCHAR(64) NOT NULL,
  `Name` VARCHAR(255),
  `ChildrenId` VARCHAR(64),
  `Level` INT,
  `state` INT,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `BacteriaColor`;
CREATE TABLE `BacteriaColor` (
  `bacteria_color_id` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `BacteriaEdge`;
CREATE TABLE `BacteriaEdge` (
  `bacteria_edge_id` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `BacteriaShape`;
CREATE TABLE `BacteriaShape` (
  `bacteria_shape_id` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `Bacteria`;
CREATE TABLE `Bacteria` (
  `bacteria_id` VARCHAR(64) NOT NULL,
  `bacteria_name` VARCHAR(255),
  `bacteria_status` INT,
  `is_default_type` INT,
  PRIMARY KEY (`bacteria_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `GripperCoordinate`;
CREATE TABLE `GripperCoordinate` (
  `software_information_id` VARCHAR(64),
  `device_arm_id` INT,
  `lattice_num` VARCHAR(255)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `Labware`;
CREATE TABLE `Labware` (
  `labware_id` VARCHAR(64) NOT NULL,
  `labware_name` VARCHAR(255),
  `labware_type` VARCHAR(255),
  `labware_type_id` VARCHAR(64),
  `labware_status` INT,
  `is_default_type` INT,
  `labware_height` DOUBLE,
  `well_bottom_height` DOUBLE,
  `well_height` DOUBLE,
  `tip_loaded_type` VARCHAR(255),
  `tip_name` VARCHAR(255),
  `tip_volume_max` DOUBLE,
  `tip_use_volume_max` DOUBLE,
  `tip_air_volume` DOUBLE,
  `tip_length` DOUBLE,
  `tip_header_height` DOUBLE,
  `tip_cone_height` DOUBLE,
  `tip_cone_radius_max` DOUBLE,
  `tip_cone_radius_min` DOUBLE,
  `press_tip_power` DOUBLE,
  `press_tip_depth` DOUBLE,
  `press_tipinto_depth` DOUBLE,
  `quit_tip` INT,
  `is_filter` INT,
  `is_lls` INT,
  `piled_script` TEXT,
  `x` VARCHAR(255),
  `y` VARCHAR(255),
  `z` VARCHAR(255),
  PRIMARY KEY (`labware_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `LabwareType`;
CREATE TABLE `LabwareType` (
  `labwaretype_id` VARCHAR(64) NOT NULL,
  `labwaretype_name` VARCHAR(255),
  `labware_well_name_en` VARCHAR(255),
  `labware_type_status` INT,
  `is_default_type` INT,
  PRIMARY KEY (`labwaretype_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `Lattice`;
CREATE TABLE `Lattice` (
  `lattice_id` VARCHAR(64) NOT NULL,
  `lattice_num` VARCHAR(255),
  `software_information_id` VARCHAR(64),
  `device_arm_id` INT,
  `is_trash` INT,
  PRIMARY KEY (`lattice_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `SoftwareInformation`;
CREATE TABLE `SoftwareInformation` (
  `software_information_id` VARCHAR(64) NOT NULL,
  `software_device_number` VARCHAR(255),
  `is_available` INT,
  PRIMARY KEY (`software_information_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `SoftwareInformationDevice`;
CREATE TABLE `SoftwareInformationDevice` (
  `id` INT NOT NULL,
  `software_information_id` VARCHAR(64),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `DeviceArm`;
CREATE TABLE `DeviceArm` (
  `device_arm_id` INT NOT NULL,
  `software_information_id` VARCHAR(64),
  PRIMARY KEY (`device_arm_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `MethodGroup`;
CREATE TABLE `MethodGroup` (
  `method_group_id` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `Method`;
CREATE TABLE `Method` (
  `method_id` INT NOT NULL,
  `method_name` VARCHAR(255),
  `method_content` VARCHAR(255),
  `method_Tipcontent` VARCHAR(255),
  `method_ico` VARCHAR(255),
  `method_status` INT,
  `method_group_id` INT,
  `method_support` INT,
  `method_type` INT,
  PRIMARY KEY (`method_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `LiquidAccuracy`;
CREATE TABLE `LiquidAccuracy` (
  `liquidaccuracy_Id` INT NOT NULL,
  `liquid_range_id` DOUBLE,
  `device_arm_id` DOUBLE,
  `liquidtype_Id` VARCHAR(64),
  `liquid_target_volume` DOUBLE,
  `liquid_Real_volume` DOUBLE,
  PRIMARY KEY (`liquidaccuracy_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `Liquid`;
CREATE TABLE `Liquid` (
  `liquid_id` VARCHAR(64) NOT NULL,
  `liquid_name` VARCHAR(255),
  `liquid_status` INT,
  PRIMARY KEY (`liquid_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `LiquidType`;
CREATE TABLE `LiquidType` (
  `liquid_type_id` VARCHAR(64) NOT NULL,
  `liquid_type_name` VARCHAR(255),
  `liquid_type_name_en` VARCHAR(255),
  `is_default_type` INT,
  `liquid_type_status` INT,
  `timestamp` DATETIME,
  PRIMARY KEY (`liquid_type_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `LiquidRange`;
CREATE TABLE `LiquidRange` (
  `liquid_range_id` VARCHAR(64),
  `liquid_range_name` VARCHAR(255),
  `liquid_range_name_en` VARCHAR(255)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `LiquidTypeRSRange`;
CREATE TABLE `LiquidTypeRSRange` (
  `liquid_id` VARCHAR(64),
  `liquid_type_id` VARCHAR(64),
  `liquid_range_id` VARCHAR(64),
  `device_arm_id` VARCHAR(64),
  `liquid_rs_status` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `OperateAuditLog`;
CREATE TABLE `OperateAuditLog` (
  `Id` VARCHAR(64) NOT NULL,
  `OperateType` VARCHAR(255),
  `CreateTime` DATETIME,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS `softwarersmethod`;
CREATE TABLE `softwarersmethod` (
  `software_information_id` VARCHAR(64),
  `method_id` INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
